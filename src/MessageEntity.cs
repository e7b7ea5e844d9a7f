/// <summary>
/// What a message carries: its sender and the values passed after it, in order.
/// </summary>
public class MessageEntity
{
    public object Sender { get; }
    public object[] Value { get; }

    public MessageEntity(object sender, params object[] value)
    {
        Sender = sender;
        Value = value;
    }
}
