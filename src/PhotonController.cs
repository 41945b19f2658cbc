/*
 * Shrinks an object from full size until it vanishes and is deactivated; each Restart also lifts
 * it by half of BombController.BombSize.
 */
using UnityEngine;

public class PhotonController : MonoBehaviour 
{
    // Start
    void Start()
    {
        Restart();
    }

    public void Restart()
    {
        transform.localPosition += new Vector3(0, BombController.BombSize/2f, 0);
        transform.localScale = new Vector3(1,1,1);
    }

    void FixedUpdate()
    {
        float scale = transform.localScale.x;
        // Scale falls by one unit per second from 1, so the object is switched off after about one
        // second instead of being given a zero or negative scale.
        scale -= 1 * Time.fixedDeltaTime;
        if(scale <= 0)
        {
            gameObject.SetActive(false);
        }
        else
        {
            transform.localScale = new Vector3(scale, scale, scale);
        }
    }
}
