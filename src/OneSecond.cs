/*
 * Moves t1Second upward at fSpeedUp units per second and destroys this object once half a second
 * has passed.
 */
using UnityEngine;

public class OneSecond : MonoBehaviour
{
    float fTimeMove;
    public float fSpeedUp;
    public Transform t1Second;

    void Update()
    {
        t1Second.position = new Vector3(t1Second.position.x, t1Second.position.y + fSpeedUp * Time.deltaTime, t1Second.position.z);
        fTimeMove += Time.deltaTime;
        if (fTimeMove > 0.5f)
        {
            Destroy(this.gameObject);
        }
    }
}
