/*
 * On touching a CoinDestroy trigger, the object shrinks to zero scale at its parent's origin and
 * stops responding to physics.
 */
using UnityEngine;

public class CountDownDrop : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "CoinDestroy")
        {
            gameObject.transform.localPosition = new Vector3(0, 0, 0);
            gameObject.transform.localScale = new Vector3(0, 0, 0);
            GetComponent<Rigidbody>().useGravity = false;
            GetComponent<Rigidbody>().isKinematic = true;
        }
    }
}
