/*
 * Static helpers for a Unity game's UI and scene objects: mapping world points onto a canvas,
 * resizing bar graphics, formatting durations, large numbers and ordinals, packing a double into
 * an int and back, setting layers recursively, delaying actions by coroutine and resetting
 * animators. The class holds no fields, so calls share no state. NumberToString and
 * NumberToStringOnePoint feed FormatNumber with a fixed format. DecompressScore rebuilds the value
 * CompressScore packed, minus the precision the packing drops.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Utils
{
    /// <summary>
    /// Viewport coordinates run from 0 to 1; scaling by the canvas size and subtracting half of it
    /// puts the origin at the canvas centre. For viewport (0.75, 0.5) on an 800x600 canvas the
    /// result is (200, 0). A null camera falls back to Camera.main.
    /// </summary>
    public static Vector2 WorldToCanvas(Canvas canvas, Vector3 world_position, Camera camera = null)
    {
        if (camera == null)
            camera = Camera.main;

        Vector3 viewportPosition = camera.WorldToViewportPoint(world_position);
        RectTransform rect_trans = canvas.GetComponent<RectTransform>();
        return new Vector2(
            ((viewportPosition.x * rect_trans.sizeDelta.x) - (rect_trans.sizeDelta.x * 0.5f)),
            ((viewportPosition.y * rect_trans.sizeDelta.y) - (rect_trans.sizeDelta.y * 0.5f)));
    }

    /// <summary>
    /// Sets the target's width, or its height when use_width is false, to the original size scaled
    /// by value/max_value and truncated to a whole number. Adding the difference to sizeDelta
    /// changes the rect by exactly that amount, so the size lands on the new value whatever the
    /// anchors. Example: original width 200, value 30 and max 100 give 60; with a current width of
    /// 200, sizeDelta.x drops by 140.
    /// </summary>
    public static void SetBarRect(float value, float max_value, Rect original_rect, RectTransform target, bool use_width = true)
    {
        if (use_width == true)
        {
            int newx = (int)((original_rect.width * value / max_value));
            target.sizeDelta += new Vector2((float)newx - target.rect.width, 0);
        }
        else
        {
            int newy = (int)((original_rect.height * value / max_value));
            target.sizeDelta += new Vector2(0, (float)newy - target.rect.height);
        }
        // The nudge forward and back along z leaves localPosition where it was; Fudge does the
        // same.
        target.transform.localPosition += new Vector3(0, 0, 1);
        target.transform.localPosition -= new Vector3(0, 0, 1);
    }
    /// <summary>
    /// Same as the overload above, but d is already the fraction to fill: d of 0.25 on a 200-wide
    /// rect gives 50.
    /// </summary>
    public static void SetBarRect(double d, Rect original_rect, RectTransform target, bool use_width = true)
    {
        if (use_width == true)
        {
            int newx = (int)((original_rect.width * d));
            target.sizeDelta += new Vector2((float)newx - target.rect.width, 0);
        }
        else
        {
            int newy = (int)((original_rect.height * d));
            target.sizeDelta += new Vector2(0, (float)newy - target.rect.height);
        }
        target.transform.localPosition += new Vector3(0, 0, 1);
        target.transform.localPosition -= new Vector3(0, 0, 1);
    }

    /// <summary>
    /// Casting truncates fractional seconds, and hours are not wrapped at 24. 3725 seconds gives
    /// "01:02:05", or "01 HRS 02 MIN 05 SEC" with postfix; 90000 seconds gives "25:00:00". Each
    /// part is zero-padded to at least two digits.
    /// </summary>
    public static string TimeToHMSString(double seconds, bool postfix = false)
    {
        int total_sec = (int)seconds;
        int hours, minutes, sec;
        hours = total_sec / 3600;
        total_sec = total_sec % 3600;
        minutes = total_sec / 60;
        sec = total_sec % 60;
        string str_time = string.Empty;
        if (hours < 10)
            str_time += "0";
        str_time += hours.ToString();
        if (postfix == true)
            str_time += " HRS ";
        else
            str_time += ":";

        if (minutes < 10)
            str_time += "0";
        str_time += minutes.ToString();
        if (postfix == true)
            str_time += " MIN ";
        else
            str_time += ":";

        if (sec < 10)
            str_time += "0";
        str_time += sec.ToString();
        if (postfix == true)
            str_time += " SEC";
        return str_time;
    }

    /// <summary>
    /// Zero returns "0" at once, and a negative number is formatted as its absolute value with "-"
    /// in front. Below one million the value is printed in full with group separators: rounded to a
    /// whole number when round is true (Math.Round rounds halves to even, so 2.5 gives 2),
    /// otherwise to at most two decimals. Above that, each branch covers a factor of 1000 and
    /// divides by its lower bound, so the quotient lies from 1 to below 1000, then formats it with
    /// format before the scale name.
    /// </summary>
    public static string FormatNumber(double number, bool round, string format)
    {
        if(number == 0)
        {
            return "0";
        }
        string prepend = string.Empty;
        if(number < 0)
        {
            number = -number;
            prepend = "-";
        }
        if(number < 1000000)
        {
            if(round)
            {
                return prepend + Math.Round(number).ToString("#,0");
            }
            else
            {
                return prepend + number.ToString("#,0.##");
            }
        }
        else if(number < 1000000000)
        {
            // Example: 2,500,000 divided by one million is 2.5, which "#,#.###" prints as "2.5
            // million".
            return prepend + (number / 1000000).ToString(format) + " million";
        }
        else if(number < 1000000000000)
        {
            return prepend + (number / 1000000000).ToString(format) +  " billion";
        }
        else if(number < 1000000000000000)
        {
            return prepend + (number / 1000000000000).ToString(format) + " trillion";
        }
        else if (number < 1000000000000000000)
        {
            return prepend + (number / 1000000000000000).ToString(format) + " quadrillion";
        }
        else if (number < 1e21)
        {
            return prepend + (number / 1e18).ToString(format) + " quintillion";
        }
        else if (number < 1e24)
        {
            return prepend + (number / 1e21).ToString(format) + " sextillion";
        }
        else if (number < 1e27)
        {
            return prepend + (number / 1e24).ToString(format) + " septillion";
        }
        else if (number < 1e30)
        {
            return prepend + (number / 1e27).ToString(format) + " octillion";
        }
        else if (number < 1e33)
        {
            return prepend + (number / 1e30).ToString(format) + " nonillion";
        }
        else if (number < 1e36)
        {
            return prepend + (number / 1e33).ToString(format) + " decillion";
        }
        else if (number < 1e39)
        {
            return prepend + (number / 1e36).ToString(format) + " undecillion";
        }
        else if (number < 1e42)
        {
            return prepend + (number / 1e39).ToString(format) + " duodecillion";
        }
        else if (number < 1e45)
        {
            return prepend + (number / 1e42).ToString(format) + " tredecillion";
        }
        else if (number < 1e48)
        {
            return prepend + (number / 1e45).ToString(format) + " quattuordecillion";
        }
        else if (number < 1e51)
        {
            return prepend + (number / 1e48).ToString(format) + " quindecillion";
        }
        else if (number < 1e54)
        {
            return prepend + (number / 1e51).ToString(format) + " sexdecillion";
        }
        else if (number < 1e57)
        {
            return prepend + (number / 1e54).ToString(format) + " septendecillion";
        }
        else if (number < 1e60)
        {
            return prepend + (number / 1e57).ToString(format) + " octodecillion";
        }
        else if (number < 1e63)
        {
            return prepend + (number / 1e60).ToString(format) + " novemdecillion";
        }
        else if (number < 1e66)
        {
            return prepend + (number / 1e63).ToString(format) + " vigintillion";
        }
        else if (number < 1e69)
        {
            return prepend + (number / 1e66).ToString(format) + " unvigintillion";
        }
        else if (number < 1e72)
        {
            return prepend + (number / 1e69).ToString(format) + " duovigintillion";
        }
        else if (number < 1e75)
        {
            return prepend + (number / 1e72).ToString(format) + " tresvigintillion";
        }
        else if (number < 1e78)
        {
            return prepend + (number / 1e75).ToString(format) + " quattuorvigintillion";
        }
        else if (number < 1e81)
        {
            return prepend + (number / 1e78).ToString(format) + " quinquavigintillion";
        }
        else if (number < 1e84)
        {
            return prepend + (number / 1e81).ToString(format) + " sesvigintillion";
        }
        else if (number < 1e87)
        {
            return prepend + (number / 1e84).ToString(format) + " septemvigintillion";
        }
        else if (number < 1e90)
        {
            return prepend + (number / 1e87).ToString(format) + " octovigintillion";
        }
        else if (number < 1e93)
        {
            return prepend + (number / 1e90).ToString(format) + " novemvigintillion";
        }
        else if (number < 1e96)
        {
            return prepend + (number / 1e93).ToString(format) + " trigintillion";
        }
        else if (number < 1e99)
        {
            return prepend + (number / 1e96).ToString(format) + " untrigintillion";
        }
        else if (number < 1e102)
        {
            return prepend + (number / 1e99).ToString(format) + " duotrigintillion";
        }
        else if (number < 1e105)
        {
            return prepend + (number / 1e102).ToString(format) + " tretrigintillion";
        }
        else if (number < 1e108)
        {
            return prepend + (number / 1e105).ToString(format) + " quattuortrigintillion";
        }
        else if (number < 1e111)
        {
            return prepend + (number / 1e108).ToString(format) + " quintrigintillion";
        }
        else if (number < 1e114)
        {
            return prepend + (number / 1e111).ToString(format) + " sextrigintillion";
        }
        else if (number < 1e117)
        {
            return prepend + (number / 1e114).ToString(format) + " septentrigintillion";
        }
        else if (number < 1e120)
        {
            return prepend + (number / 1e117).ToString(format) + " octotrigintillion";
        }
        else if (number < 1e123)
        {
            return prepend + (number / 1e120).ToString(format) + " noventrigintillion";
        }
        else if (number < 1e126)
        {
            return prepend + (number / 1e123).ToString(format) + " quadragintillion";
        }
        else if (number < 1e129)
        {
            return prepend + (number / 1e126).ToString(format) + " unquadragintillion";
        }
        else if (number < 1e132)
        {
            return prepend + (number / 1e129).ToString(format) + " duoquadragintillion";
        }
        else if (number < 1e135)
        {
            return prepend + (number / 1e132).ToString(format) + " trequadragintillion";
        }
        else if (number < 1e138)
        {
            return prepend + (number / 1e135).ToString(format) + " quattuorquadragintillion";
        }
        else if (number < 1e141)
        {
            return prepend + (number / 1e138).ToString(format) + " quinquadragintillion";
        }
        else if (number < 1e144)
        {
            return prepend + (number / 1e141).ToString(format) + " sexquadragintillion";
        }
        else if (number < 1e147)
        {
            return prepend + (number / 1e144).ToString(format) + " septenquadragintillion";
        }
        else if (number < 1e150)
        {
            return prepend + (number / 1e147).ToString(format) + " octoquadragintillion";
        }
        else if (number < 1e153)
        {
            return prepend + (number / 1e150).ToString(format) + " novemquadragintillion";
        }
        else if (number < 1e156)
        {
            return prepend + (number / 1e153).ToString(format) + " quinquagintillion";
        }
        else if (number < 1e159)
        {
            return prepend + (number / 1e156).ToString(format) + " unquinquagintillion";
        }
        else if (number < 1e162)
        {
            return prepend + (number / 1e159).ToString(format) + " duoquinquagintillion";
        }
        else if (number < 1e165)
        {
            return prepend + (number / 1e162).ToString(format) + " trequinquagintillion";
        }
        else if (number < 1e168)
        {
            return prepend + (number / 1e165).ToString(format) + " quattuorquinquagintillion";
        }
        else if (number < 1e171)
        {
            return prepend + (number / 1e168).ToString(format) + " quinquinquagintillion";
        }
        else if (number < 1e174)
        {
            return prepend + (number / 1e171).ToString(format) + " sexquinquagintillion";
        }
        else if (number < 1e177)
        {
            return prepend + (number / 1e174).ToString(format) + " septenquinquagintillion";
        }
        else if (number < 1e180)
        {
            return prepend + (number / 1e177).ToString(format) + " octoquinquagintillion";
        }
        else if (number < 1e183)
        {
            return prepend + (number / 1e180).ToString(format) + " novemquinquagintillion";
        }
        else if (number < 1e186)
        {
            return prepend + (number / 1e183).ToString(format) + " sexagintillion";
        }
        else if (number < 1e189)
        {
            return prepend + (number / 1e186).ToString(format) + " unsexagintillion";
        }
        else if (number < 1e192)
        {
            return prepend + (number / 1e189).ToString(format) + " duosexagintillion";
        }
        else if (number < 1e195)
        {
            return prepend + (number / 1e192).ToString(format) + " tresexagintillion";
        }
        else if (number < 1e198)
        {
            return prepend + (number / 1e195).ToString(format) + " quattuorsexagintillion";
        }
        else if (number < 1e201)
        {
            return prepend + (number / 1e198).ToString(format) + " quinsexagintillion";
        }
        else
        {
            // Anything at or above 1e201 stays in this last scale, so the quotient can exceed 1000
            // here; 1e210 gives 1e9 of this unit.
            return prepend + (number / 1e201).ToString(format) + " sexsexagintillion";
        }
    }

    /// <summary>
    /// Allows three decimals at most. The "#,#" pattern would show no digit for a zero integer
    /// part, but FormatNumber only applies format to quotients of 1 or more.
    /// </summary>
    public static string NumberToString(double number, bool round = false)
    {
        return FormatNumber(number, round, "#,#.###");
    }

    /// <summary>
    /// Same as NumberToString but with at most one decimal, so 2,560,000 gives "2.6 million".
    /// </summary>
    public static string NumberToStringOnePoint(double number, bool round = false)
    {
        return FormatNumber(number, round, "#,#.#");
    }

    /// <summary>
    /// Numbers ending in 11, 12 or 13 get "th" before the last digit is checked, so 112 gives
    /// "112th" while 22 gives "22nd". C# remainders of negative numbers are negative, which sends
    /// every negative number to "th".
    /// </summary>
    public static string AddOrdinalSuffix(int number)
    {
        string num_string = number.ToString();
        int modded = number % 100;
        if (modded >= 11 && modded <= 13)
        {
            return (num_string + "th");
        }
        switch (number % 10)
        {
            case 1:
                {
                    return (num_string + "st");
                }
            case 2:
                {
                    return (num_string + "nd");
                }
            case 3:
                {
                    return (num_string + "rd");
                }
            default:
                {
                    return (num_string + "th");
                }
        }
    }

    /// <summary>
    /// Packs a positive double into one int. "{0:E}" gives a mantissa with six decimals and a
    /// signed three-digit exponent, so 12345.678 becomes "1.234568E+004". Cutting the last five
    /// characters and removing the separator leaves "1234568", and the last four characters parse
    /// to 4. The mantissa is shifted right by 2 so that its largest value, 9999999, fits in the low
    /// 22 bits as 2499999; the exponent goes in the bits above. Here 308642 | (4 &lt;&lt; 22) =
    /// 17085858.
    /// </summary>
    public static int CompressScore(this double num)
    {
        string s = string.Format("{0:E}", num);
        string firstPart = s.Substring(0, s.Length - 5).Remove(1, 1);
        string lastPart = s.Substring(s.Length - 4, 4);
        // The shift drops the two lowest bits, so a digit string of 1234567 is restored as
        // 1234564.
        int mantissa = int.Parse(firstPart) >> 2;
        int exponent = int.Parse(lastPart) << 22;
        return mantissa | exponent;
    }

    /// <summary>
    /// Reverses CompressScore. The low 22 bits (mask 4194303), shifted back left by 2 and divided
    /// by 1000000, rebuild the mantissa, and the arithmetic shift right by 22 recovers the exponent
    /// with its sign. 17085858 gives 1.234568 and 4, parsed as "1.234568e4", which is 12345.68.
    /// </summary>
    public static double DecompressScore(int num)
    {
        double firstPart = (double)((num & 4194303) << 2) / 1000000;
        int lastPart = num >> 22;
        return double.Parse(firstPart + "e" + lastPart);
    }

    /// <summary>
    /// Depth-first: sets the layer on obj and then on every descendant, since enumerating a
    /// Transform yields its direct children.
    /// </summary>
    public static void SetLayerRecurse(GameObject obj, int layer)
    {
        if (obj == null)
            return;
        obj.layer = layer;

        foreach (Transform child in obj.transform)
        {
            if (child == null)
                continue;
            SetLayerRecurse(child.gameObject, layer);
        }
    }

    /// <summary>
    /// The coroutine runs on caller, so it stops without calling action if caller's GameObject is
    /// deactivated or destroyed first. WaitForSeconds counts scaled time, so a timeScale of 0 holds
    /// the action back.
    /// </summary>
    public static void RunAfterDelay(MonoBehaviour caller, float delay, Action action)
    {
        caller.StartCoroutine(RunAfterDelay_CO(delay, action));
    }

    static IEnumerator RunAfterDelay_CO(float delay, Action action)
    {
        yield return new WaitForSeconds(delay);
        action.Invoke();
    }

    /// <summary>
    /// Rebind is called only on an initialised animator; the speed is reset to 1 either way.
    /// </summary>
    public static void ResetAnimator(Animator anim)
    {
        if (anim.isInitialized == true)
        {
            anim.Rebind();
        }
        anim.speed = 1;
    }

    /// <summary>
    /// Moves the object 1 along local z and back again, leaving localPosition where it started.
    /// </summary>
    public static void Fudge(GameObject gameobject)
    {
        gameobject.transform.localPosition += new Vector3(0, 0, 1);
        gameobject.transform.localPosition -= new Vector3(0, 0, 1);
    }
}
