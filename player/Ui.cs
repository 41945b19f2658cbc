// Builds scene objects in code, as the Unity editor's scene and prefab files would hold them; art is blank placeholders.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Ui
{
	/// <summary>
	/// Every node gets a RectTransform so the scene builders can cast and size it.
	/// </summary>
	public static GameObject Node(string name, Transform parent, bool active = true)
	{
		GameObject obj = new GameObject(name, typeof(RectTransform));
		// A null parent leaves the object at the scene root; otherwise SetParent with false keeps
		// its local values.
		if (parent != null)
			obj.transform.SetParent(parent, false);
		obj.SetActive(active);
		return obj;
	}

	public static T Add<T>(string name, Transform parent) where T : Component
	{
		return Node(name, parent).AddComponent<T>();
	}

	public static TextMeshProUGUI Text(string name, Transform parent, string text = "")
	{
		TextMeshProUGUI label = Add<TextMeshProUGUI>(name, parent);
		label.text = text;
		return label;
	}

	public static Image Image(string name, Transform parent)
	{
		Image image = Add<Image>(name, parent);
		// Each image gets a blank sprite named after its node.
		image.sprite = Blank(name);
		return image;
	}

	public static Button Button(string name, Transform parent)
	{
		// Built on an image so every button has a graphic.
		return Image(name, parent).gameObject.AddComponent<Button>();
	}

	public static Sprite Blank(string name)
	{
		return new Sprite { name = name };
	}

	public static Sprite[] Blanks(string name, int count)
	{
		Sprite[] sprites = new Sprite[count];
		// Names are the base name plus index: Blanks("Eyes", 3) gives Eyes0, Eyes1 and Eyes2.
		for (int i = 0; i < count; i++)
			sprites[i] = Blank(name + i);
		return sprites;
	}

	public static T[] Many<T>(int count, System.Func<int, T> make)
	{
		List<T> list = new List<T>();
		// make is called in index order from 0 to count-1.
		for (int i = 0; i < count; i++)
			list.Add(make(i));
		return list.ToArray();
	}

	public static Camera MainCamera()
	{
		GameObject camera = new GameObject("Main Camera");
		// The tag lets Camera.main find this camera.
		camera.tag = "MainCamera";
		return camera.AddComponent<Camera>();
	}

	public static Transform Canvas()
	{
		GameObject canvas = Node("Canvas", null);
		canvas.AddComponent<Canvas>();
		// Positions and sizes in the scene builders are in this 720 by 1280 reference space.
		canvas.AddComponent<CanvasScaler>().referenceResolution = new Vector2(720, 1280);
		return canvas.transform;
	}

	public static Transform Prefabs()
	{
		// The root is inactive, so templates under it stay dormant while copies made under an
		// active parent start active.
		return Node("Prefabs", null, false).transform;
	}
}
