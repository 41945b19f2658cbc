// The "Minigames" scene: the list of minigames with Play and Practice, and Home back to the game.
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class MinigamesScene
{
	public static void Build()
	{
		Ui.MainCamera();
		Transform canvas = Ui.Canvas();
		Transform prefabs = Ui.Prefabs();

		// The panel and its content area are what MinigamesController fills with rows.
		MinigamesController minigames = Ui.Add<MinigamesController>("MinigamesPanel", canvas);
		minigames.MinigamesContent = Ui.Node("Content", minigames.transform).GetComponent<RectTransform>();
		minigames.DiamondsText = Ui.Text("Diamonds", minigames.transform);

		// One row template under the inactive prefabs root serves as MinigamePrefab.
		MinigameController row = Ui.Add<MinigameController>("Minigame", prefabs);
		row.Name = Ui.Text("Name", row.transform);
		row.DescriptionText = Ui.Text("Description", row.transform);
		row.CostText = Ui.Text("Cost", row.transform);
		row.Diamond = Ui.Image("Diamond", row.transform).gameObject;
		row.PlayButton = Ui.Button("PlayButton", row.transform);
		row.PracticeButton = Ui.Button("PracticeButton", row.transform);
		// One icon per eMinigame value below Max, named from the enum member, so an enum with
		// value 0 named Matchy gives "MatchyIcon".
		row.MinigameIconPrefabs = Ui.Many((int)eMinigame.Max, i => Ui.Image(((eMinigame)i) + "Icon", prefabs).transform);
		minigames.MinigamePrefab = row.transform;
	}
}
