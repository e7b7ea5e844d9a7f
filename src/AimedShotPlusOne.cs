using UnityEngine;
using UnityEngine.UI;

public class AimedShotPlusOne : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // It rises 2 units per second and lives 1 second, so it climbs 2 units.
        Invoke("DesSelf", 1);
    }

    // Update is called once per frame
    void Update()
    {
        transform.position += new Vector3(0, 2, 0) * Time.deltaTime;
    }
    void DesSelf()
    {
        Destroy(gameObject);
    }
}
