/*
 * Turns an integer into its English ordinal, such as 1st, 22nd or 113th.
 */
using UnityEngine;

public class NumberToRank
{
    public static string ToRank(int rank)
    {
        string result = rank.ToString();
        int ones = rank % 10;
        // Remainders 4 to 20 cover the teens, so 11, 12, 13 and 111, 112, 113 get th instead of
        // st, nd or rd.
        if (rank % 100 >= 4 && rank % 100 <= 20)
        {
            result += "th";
        }
        else if (ones == 1)
        {
            result += "st";
        }
        else if (ones == 2)
        {
            result += "nd";
        }
        else if (ones == 3)
        {
            result += "rd";
        }
        else
        {
            result += "th";
        }

        return result;
    }

    public static void TEST_ToRank()
    {
        for (int i = 1; i < 100; i++)
        {
            Debug.Log(ToRank(i));
        }
    }
}
