/*
 * Makes two eyes glance left, right or centre at random intervals, shifting both together along
 * local x from the positions cached in Start.
 */
using UnityEngine;



public class LookAroundController : MonoBehaviour
{
    public GameObject LeftEye;
    public GameObject RightEye;
    public float Distance = 2.0f;
    float Timer = 0.5f;
    Vector3 LeftEyePos;
    Vector3 RightEyePos;

    void Start()
    {
        LeftEyePos = LeftEye.transform.localPosition;
        RightEyePos = RightEye.transform.localPosition;
    }

    void FixedUpdate()
    {
        // Look around an interval
        Timer -= Time.fixedDeltaTime;
        if (Timer < 0.0f)
        {            
            Timer = UnityEngine.Random.Range(0.5f, 1.5f);
            // Integer Random.Range excludes 3, so type 0, 1 or 2 picks centre, left or right; the
            // offset is applied to the cached start positions, so moves never add up.
            int type = UnityEngine.Random.Range(0, 3);
            float leftMove = 0;
            if (type == 1) { leftMove = -Distance; }
            if (type == 2) { leftMove = Distance; }
            LeftEye.transform.localPosition = new Vector3(LeftEyePos.x + leftMove, LeftEyePos.y, LeftEyePos.z);
            RightEye.transform.localPosition = new Vector3(RightEyePos.x + leftMove, RightEyePos.y, RightEyePos.z);
        }
    }
}
