/*
 * Runs a repeating four-stage cycle. The object waits Delay seconds, moves vertically at FallSpeed
 * until it passes a FallDistance offset, then moves at SinkSpeed until it passes a SinkDistance
 * offset. It then squashes its y scale for about WaitTime seconds and snaps back to start over.
 * Both end points are offsets from the position captured in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class PushOffBridgeController : MonoBehaviour
{
    public float FallSpeed;
    public float SinkSpeed;
    public float FallDistance;
    public float SinkDistance;
    public float Delay;
    public float WaitTime;
    float Timer;
    float TotalWaitTime;

    Vector3 Position;
    Vector3 FallEndPosition;
    Vector3 SinkEndPosition;

    int state = 0;

    void Start()
    {
        state = 0;         // Waiting for delay
        Timer = Delay;     // Wait until delay expires then change state

        // Both targets are measured from this start point rather than from each other; e.g.
        // FallDistance 40 and SinkDistance -300 give a rise to y+40 and then a drop to y-300.
        Position = transform.localPosition;
        FallEndPosition = Position + new Vector3(0, FallDistance, 0);
        SinkEndPosition = Position + new Vector3(0, SinkDistance, 0);
    }

    void FixedUpdate()
    {
        float dt = Time.fixedDeltaTime;

        switch (state)
        {
            case 0: // Waiting for delay
                Timer -= dt;
                if (Timer < 0) state = 1;
                break;

            case 1: // Falling
                transform.localPosition += new Vector3(0, FallSpeed * dt, 0);

                // The crossing test follows the sign of the speed, so the stage ends once the
                // object passes its target in whichever direction it is moving.
                if (FallSpeed < 0)
                {
                    if (transform.localPosition.y < FallEndPosition.y) state = 2;
                }
                else
                {
                    if (transform.localPosition.y > FallEndPosition.y) state = 2;
                }
                break;

            case 2: // Sinking
                transform.localPosition += new Vector3(0, SinkSpeed * dt, 0);

                if (SinkSpeed < 0)
                {
                    if (transform.localPosition.y < SinkEndPosition.y) state = 3;
                }
                else
                {
                    if (transform.localPosition.y > SinkEndPosition.y) state = 3;
                }
                break;

            // Timer still holds the small negative value left when the delay ended, because stages
            // 1 and 2 do not touch it, so this stage lasts about WaitTime seconds.
            case 3:
                Timer -= dt;
                if (Timer < -WaitTime)
                {
                    // Restores unit scale rather than any scale read at start, along with the
                    // start position, then restarts the delay.
                    transform.localScale = Vector3.one;
                    transform.localPosition = Position;
                    Timer = Delay;
                    state = 0;
                    TotalWaitTime = WaitTime + Random.Range(0, 5);
                }
                else
                {
                    // Scale to zero to hide the peep
                    transform.localScale += new Vector3(0, SinkSpeed * dt, 0);
                    // Keeps y scale from dropping below zero; shrinking only happens when
                    // SinkSpeed is negative.
                    if (transform.localScale.y < 0) transform.localScale = new Vector3(transform.localScale.x, 0, transform.localScale.z);
                }
                break;

            default:
                break;
        }
    }
}
