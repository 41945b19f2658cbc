/*
 * Tutorial dialog that shows one stage panel at a time. When dismissed, it ends the tutorial
 * mission, saves, slides out and pulses the rackets or dropins button for those stages.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialController : DlgController
{
	private GameController _GameController;

	private GameController GameController
	{
		get
		{
			// Looked up once, on the main camera.
			if (_GameController == null)
			{
				_GameController = Camera.main.GetComponent<GameController>();
			}

			return _GameController;
		}
	}
	
	public GameObject[] Stages;

	private eTutorialStage Stage;
	
	public void ShowStage(eTutorialStage stage)
	{
		Stage = stage;
		
		for (int i = 0; i < Stages.Length; i++)
		{
			// A stage's panel is the Stages entry at its enum value, so the array must follow the
			// enum order.
			if ((int)stage == i)
				Stages[i].SetActive(true);
			else
				Stages[i].SetActive(false);
		}
	}

	public void DismissedPressed()
	{
		TutorialManager.InMission = false;

		Archon.Instance.SaveGame();
		
		SlideOut();
		
		if (Stage == eTutorialStage.Rackets)
			GameController.PulseRacketsButton();
		else
		if (Stage == eTutorialStage.Dropins)
			GameController.PulseDropinsButton();
	}
}
