using UnityEngine;

public class TutorialManager
{
    protected static GameController _GameController = null;
    protected static GameController GameController { get { if (_GameController == null) _GameController = Camera.main.GetComponent<GameController>(); return _GameController; } }
    
    public static bool InMission;

    public static void MarkStageCompleted(eTutorialStage stage)
    {
        GameData data = Archon.Instance.GameData;
        // Each stage is one bit of an int mask. A C# int shift uses only the low five bits, so
        // stage 32 would share bit 0.
        data.TutorialStages |= (1 << (int)stage);
    }

    public static bool IsStageCompleted(eTutorialStage stage)
    {
        GameData data = Archon.Instance.GameData;
        if ((data.TutorialStages & (1 << (int)stage)) != 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Shows the tutorial and returns true if it is. It won't show if we're already in a mission, or the stage is completed.
    /// </summary>
    public static bool ShowTutorial(eTutorialStage stage, bool force = false)
    {
        // Set below and never cleared in this class, so it blocks every later tutorial until
        // cleared elsewhere.
        if(InMission)
        {
            return false;
        }

        if (IsStageCompleted(stage) == false || force == true)
        {
            InMission = true;
            // Marked before display, so an unforced call never shows the same stage twice.
            MarkStageCompleted(stage);
            GameController.ShowTutorial(stage);
            return true;
        }
        return false;
    }

}
