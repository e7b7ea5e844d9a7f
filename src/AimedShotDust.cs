using UnityEngine;

public class AimedShotDust : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Dust removes itself one second after it appears.
        Invoke("OnDes", 1);
    }

    private void OnDes()
    {
        Destroy(gameObject);
    }
}
