// The minigame scenes "Matchy", "Shooty", "Stacky", "Crossy" and "Bomby", and the two minigame dialogs they share.
using UnityEngine;

public static class MinigameScenes
{
	/// <summary>
	/// Builds the intro and game-over dialogs under the canvas; the intro starts active and the
	/// game-over dialog starts inactive until a minigame shows it.
	/// </summary>
	public static (MiniIntroDialogController, MiniGameOverDialogController) BuildDialogs(Transform canvas)
	{
		MiniIntroDialogController intro = Ui.Node("MiniIntroDialog", canvas).AddComponent<MiniIntroDialogController>();
		intro.gameObject.AddComponent<Animator>();
		intro.Blocker = Ui.Image("Blocker", intro.transform).gameObject;
		intro.SpeechBubble = Ui.Image("SpeechBubble", intro.transform).gameObject;
		intro.Message = Ui.Text("Message", intro.SpeechBubble.transform);
		intro.MainButton = Ui.Button("MainButton", intro.transform);
		intro.Mouth = Ui.Image("Mouth", intro.transform);
		intro.Eyes = Ui.Image("Eyes", intro.transform);
		// Three blank mouth and eye sprites each, named Mouth0 to Mouth2 and Eyes0 to Eyes2.
		intro.MouthSprites = Ui.Blanks("Mouth", 3);
		intro.EyesSprites = Ui.Blanks("Eyes", 3);

		MiniGameOverDialogController gameOver = Ui.Node("MiniGameOverDialog", canvas, false).AddComponent<MiniGameOverDialogController>();
		gameOver.gameObject.AddComponent<Animator>();
		gameOver.Title = Ui.Text("Title", gameOver.transform);
		gameOver.Score = Ui.Text("Score", gameOver.transform);
		gameOver.BestScore = Ui.Text("BestScore", gameOver.transform);
		gameOver.Rewards = Ui.Text("Rewards", gameOver.transform);
		gameOver.ContinueButton = Ui.Button("ContinueButton", gameOver.transform);
		// The retry label sits inside the continue button, so it moves and hides with it.
		gameOver.RetryText = Ui.Text("RetryText", gameOver.ContinueButton.transform);
		gameOver.ExitButton = Ui.Button("ExitButton", gameOver.transform);
		Ui.Text("ExitText", gameOver.ExitButton.transform, "Exit");

		return (intro, gameOver);
	}

	/// <summary>
	/// Adds `sounds` audio sources before the controller, so the controller's
	/// GetComponents&lt;AudioSource&gt; finds them and its sound indices 0 to sounds-1 line up with
	/// them.
	/// </summary>
	static T Controller<T>(string name, Transform canvas, int sounds) where T : Component
	{
		GameObject obj = Ui.Node(name, canvas);
		for (int i = 0; i < sounds; i++)
			obj.AddComponent<AudioSource>().clip = new AudioClip { name = name + "Sfx" + i };
		return obj.AddComponent<T>();
	}

	static T Place<T>(T component, float x, float y, float width, float height) where T : Component
	{
		component.transform.localPosition = new Vector3(x, y, 0);
		((RectTransform)component.transform).sizeDelta = new Vector2(width, height);
		return component;
	}

	/// <summary>
	/// Centres the object, sizes it, and gives it a 2D box collider of the same size so its
	/// collision area matches its visible size.
	/// </summary>
	static T Box<T>(T component, float width, float height) where T : Component
	{
		Place(component, 0, 0, width, height);
		component.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
		return component;
	}

	public static void BuildMatchy()
	{
		Ui.MainCamera();
		Transform canvas = Ui.Canvas();

		MatchyController matchy = Controller<MatchyController>("Matchy", canvas, 3);
		matchy.GamePanel = Ui.Node("GamePanel", canvas).GetComponent<RectTransform>();
		matchy.Cards = Ui.Many(16, i =>
		{
			// Lays the 16 cards out in a 4 by 4 grid 160 units apart; i / 4 is integer division,
			// so card 5 is column 1, row 1 at (-80, 80), and card 0 is at (-240, 240).
			CardController card = Place(Ui.Button("Card", matchy.GamePanel), (i % 4 - 1.5f) * 160, (1.5f - i / 4) * 160, 150, 150).gameObject.AddComponent<CardController>();
			card.Face = Ui.Image("Face", card.transform);
			card.Bomb = Ui.Image("Bomb", card.transform);
			return card;
		});
		// Eight bomb and eight face sprites serve the sixteen cards.
		matchy.CardBombSprites = Ui.Blanks("Bomb", 8);
		matchy.FaceSprites = Ui.Blanks("Face", 8);
		matchy.CardBackSprite = Ui.Blank("CardBack");
		matchy.CardFrontSprite = Ui.Blank("CardFront");
		matchy.RoundNumberText = Ui.Text("RoundNumber", canvas);
		matchy.TimerBar = Ui.Image("TimerBar", canvas);
		(matchy.MiniIntroDialog, matchy.MiniGameOverDialog) = BuildDialogs(canvas);
	}

	public static void BuildShooty()
	{
		Ui.MainCamera();
		Transform canvas = Ui.Canvas();
		Transform prefabs = Ui.Prefabs();

		ShootyController shooty = Controller<ShootyController>("Shooty", canvas, 5);
		shooty.Canvas = canvas;
		shooty.MainPanel = Ui.Node("MainPanel", canvas).transform;
		ShootyPlayerController player = Box(Ui.Image("Player", shooty.MainPanel), 60, 40).gameObject.AddComponent<ShootyPlayerController>();
		player.Sprites = Ui.Blanks("Player", 2);
		shooty.Player = player.transform;
		shooty.SpriteFrames1 = Ui.Blanks("AlienA", 5);
		shooty.SpriteFrames2 = Ui.Blanks("AlienB", 5);
		// Five alien templates go under the inactive prefabs root, each with a 50 by 50 collider.
		shooty.ObjectPrefabs = Ui.Many(5, i => Box(Ui.Image("Alien" + i, prefabs), 50, 50).gameObject.AddComponent<AlienController>().transform);
		// Named "Bullet" so its copies are named "Bullet(Clone)", the name AlienController checks
		// on collision.
		ProjectileController bullet = Box(Ui.Image("Bullet", prefabs), 10, 30).gameObject.AddComponent<ProjectileController>();
		bullet.Speed = 800;
		shooty.BulletPrefab = bullet.transform;
		ProjectileController bomb = Box(Ui.Image("Bomb", prefabs), 20, 30).gameObject.AddComponent<ProjectileController>();
		// The negative speed makes bombs travel the opposite way to bullets.
		bomb.Speed = -300;
		shooty.BombPrefab = bomb.transform;
		shooty.SmokePrefab = Ui.Image("Smoke", prefabs).gameObject.AddComponent<SmokeController>().transform;
		shooty.InstructionsDialog = Ui.Image("InstructionsDialog", canvas);
		shooty.LevelText = Ui.Text("Level", canvas);
		(shooty.MiniIntroDialog, shooty.MiniGameOverDialog) = BuildDialogs(canvas);
	}

	public static void BuildStacky()
	{
		Ui.MainCamera();
		Transform canvas = Ui.Canvas();
		Transform prefabs = Ui.Prefabs();

		StackyController stacky = Controller<StackyController>("Stacky", canvas, 4);
		stacky.Canvas = canvas;
		stacky.MainPanel = Ui.Node("MainPanel", canvas).transform;
		// The road spans the 720-unit reference width and sits between y = -640 and -540, the
		// bottom of the 1280-unit-high canvas.
		Place(Ui.Image("Road", stacky.MainPanel), 0, -590, 720, 100).gameObject.tag = "Road";
		stacky.SpriteFrames1 = Ui.Blanks("Block", 3);
		stacky.SpriteFrames2 = Ui.Blanks("Landed", 3);
		stacky.DropperPrefab = Place(Ui.Image("Dropper", prefabs), 0, 0, 120, 50).gameObject.AddComponent<DropperController>().transform;
		stacky.CurrentLevelText = Ui.Text("Level", canvas);
		stacky.InstructionsDialog = Ui.Image("InstructionsDialog", canvas);
		(stacky.MiniIntroDialog, stacky.MiniGameOverDialog) = BuildDialogs(canvas);
	}

	public static void BuildCrossy()
	{
		Ui.MainCamera();
		Transform canvas = Ui.Canvas();
		Transform prefabs = Ui.Prefabs();

		CrossyController crossy = Controller<CrossyController>("Crossy", canvas, 3);
		crossy.MainPanel = Ui.Node("MainPanel", canvas).transform;
		PlayerController player = Box(Ui.Image("Player", crossy.MainPanel), 50, 50).gameObject.AddComponent<PlayerController>();
		player.Sprites = Ui.Blanks("Player", 3);
		crossy.Player = player.transform;
		// Car and log templates get colliders but no controller component.
		crossy.CarPrefab = Box(Ui.Image("Car", prefabs), 100, 60).transform;
		crossy.LogPrefab = Box(Ui.Image("Log", prefabs), 200, 60).transform;
		crossy.LevelText = Ui.Text("Level", canvas);
		(crossy.MiniIntroDialog, crossy.MiniGameOverDialog) = BuildDialogs(canvas);
	}

	public static void BuildBomby()
	{
		Ui.MainCamera();
		Transform canvas = Ui.Canvas();
		Transform prefabs = Ui.Prefabs();

		BombyController bomby = Controller<BombyController>("Bomby", canvas, 2);
		bomby.MainPanel = Ui.Node("MainPanel", canvas).transform;
		bomby.Launcher = Place(Ui.Image("Launcher", bomby.MainPanel), 0, -560, 80, 80).transform;
		// The bomb template is sized from BombController.BombSize, the same value BombyController
		// uses to decide when a bomb has landed.
		bomby.BombPrefab = Box(Ui.Image("Bomb", prefabs), BombController.BombSize, BombController.BombSize).gameObject.AddComponent<BombController>().transform;
		bomby.MissilePrefab = Box(Ui.Image("Missile", prefabs), 20, 20).gameObject.AddComponent<BombyMissileController>().transform;
		bomby.LevelText = Ui.Text("Level", canvas);
		(bomby.MiniIntroDialog, bomby.MiniGameOverDialog) = BuildDialogs(canvas);
	}
}
