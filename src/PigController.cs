/*
 * One target slot in the punching game: Set shows either the Cop or the Punk object for a given
 * time, FixedUpdate hides it once that time runs out, and a tap hides it and reports the slot's
 * kind back to PigGameController through TurnTaken.
 */
using UnityEngine;

public class PigController : MonoBehaviour
{
    public GameObject Cop;
    public GameObject Punk;
    public PigGameController Controller;

    private bool Pig;
    private float Timer = 1.0f;


    public void Set(bool pig, float delay)
    {
        Timer = delay;
        Pig = pig;

        if (pig)
        {
            Cop.SetActive(true);
            Punk.SetActive(false);
        }
        else
        {
            Punk.SetActive(true);
            Cop.SetActive(false);
        }
    }

    private void FixedUpdate()
    {
        // Timer is only reset by Set, so between turns it keeps falling below zero and the hide
        // checks just find nothing active.
        Timer -= Time.fixedDeltaTime;

        if (Timer < 0.0f)
        {
            if (Cop.activeSelf)
            {
                Cop.SetActive(false);
            }

            if (Punk.activeSelf)
            {
                Punk.SetActive(false);
            }
        }
    }

    public void Tapped()
    {
        if (Cop.activeSelf)
        {
            Cop.SetActive(false);
        }

        if (Punk.activeSelf)
        {
            Punk.SetActive(false);
        }

        Controller.TurnTaken(Pig, this);
    }
}
