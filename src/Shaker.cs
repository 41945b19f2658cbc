/*
 * Jitters a set of transforms for a given time and then puts them back, driven by its owner
 * calling Update each fixed step. Targets and Positions are parallel lists kept in step by index.
 * Shake records each target's world position, Update offsets it at random, and the final step
 * restores it.
 */
using UnityEngine;
using System.Collections.Generic;

public class Shaker
{
    private float Length;
    private float CurrentTime;

    private List<Transform> Targets = new List<Transform>();
    private List<Vector3> Positions = new List<Vector3>();

    public void Init()
    {
        Targets.Clear();
        Positions.Clear();
    }

    public void AddTarget(Transform target)
    {
        Targets.Add(target);
        Positions.Add(target.transform.position);
    }

    public void Shake(float length)
    {
        // A nonzero Length means a shake is running, so calls made during a shake are ignored
        // until Update resets Length to zero.
        if (Length != 0) return;
        int index = 0;
        foreach (Transform target in Targets)
        {
            Positions[index++] = target.transform.position;
        }
        CurrentTime = 0f;
        Length = length;
    }

    public void Update()
    {
        if (CurrentTime < Length)
        {
            int index = 0;
            foreach (Transform target in Targets)
            {
                // Offsets are 1 to 6 units on x and y, always positive and taken from the recorded
                // position, so they do not build up.
                target.transform.position = Positions[index++] + new Vector3(Random.Range(1f, 6f), Random.Range(1f, 6f), 0);
            }

            CurrentTime += Time.fixedDeltaTime;
            if (CurrentTime >= Length)
            {
                index = 0;
                foreach (Transform target in Targets)
                {
                    target.transform.position = Positions[index++];
                }
                CurrentTime = 0;
                Length = 0;
            }
        }
    }
}
