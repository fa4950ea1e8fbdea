// Builds each scene's objects in code, since the Unity scenes and prefabs are not in the repository:
// exactly what the game's scripts need, with the fields a scene would set; art is a blank placeholder.
using System;
using System.IO;
using UnityEngine;

public static partial class Scenes
{
	public static string[] names = { "01_menu", "02_back_0", "02_back_1", "02_back_2", "03_briefing", "04_intro", "05_final" };

	public static void Build(string scene)
	{
		if (scene == "01_menu") BuildMenu();
		else if (scene.StartsWith("02_back_")) BuildLevel(int.Parse(scene.Substring(8)));
		else if (scene == "03_briefing") BuildBriefing();
		else if (scene == "04_intro" || scene == "05_final") BuildMovie(scene == "05_final");
		else throw new ArgumentException("no scene " + scene);
	}

	// an object under parent (or a root), with its components added in order
	public static GameObject Make(string name, Transform parent, params Type[] components)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		if (parent != null && Engine.IsPrefab(parent.gameObject)) Engine.MakePrefab(go);
		go.transform.localPosition = Vector3.zero;
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	// a blank placeholder material with a texture of that name
	public static Material Mat(string name)
	{
		Material m = new Material(Shader.Find("Unlit/Transparent"));
		m.name = name;
		m.mainTexture = new Texture2D(1024, 1024) { name = name };
		return m;
	}

	public static AudioClip Clip(string name, float length)
	{
		return new AudioClip { name = name, length = length };
	}

	public static AudioClip[] Clips(string name, int count)
	{
		AudioClip[] res = new AudioClip[count];
		for (int i = 0; i < count; i++) res[i] = Clip(name + i, 0.5f);
		return res;
	}

	// an Animation with the named clips, each of the given length (a name ending in "loop" loops)
	public static Animation Anim(GameObject go, float length, params string[] clips)
	{
		Animation a = go.GetComponent<Animation>() ?? go.AddComponent<Animation>();
		foreach (string c in clips) a.AddClip(c, length, c.EndsWith("loop") ? WrapMode.Loop : WrapMode.Once);
		return a;
	}

	// a prefab template: it and what is built under it never get messages; Instantiate makes live copies
	public static GameObject Prefab(string name, params Type[] components)
	{
		GameObject go = new GameObject(name);
		Engine.MakePrefab(go);
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	// the level texts in src/Levels/<folder>, in file-name order, into slots by level number
	public static TextAsset[] Levels(string folder, int count)
	{
		TextAsset[] res = new TextAsset[count];
		string dir = Path.Combine(AppContext.BaseDirectory, "Levels", folder);
		if (!Directory.Exists(dir)) return res;
		foreach (string file in Directory.GetFiles(dir, "*.txt"))
		{
			int n = int.Parse(new string(Path.GetFileNameWithoutExtension(file).ToCharArray(), 5, 2)) - 1;
			res[n] = new TextAsset(File.ReadAllText(file)) { name = Path.GetFileNameWithoutExtension(file) };
		}
		return res;
	}

	// the level texts of the three locations and their secret levels
	public static AllLevels LevelTexts()
	{
		AllLevels levels = Make("AllLevels", null, typeof(AllLevels)).GetComponent<AllLevels>();
		levels.location1 = Levels("location1", 15);
		levels.location2 = Levels("location2", 15);
		levels.location3 = Levels("location3", 15);
		levels.secret_location1 = Levels("secret_location1", 15);
		levels.secret_location2 = Levels("secret_location2", 15);
		levels.secret_location3 = Levels("secret_location3", 15);
		return levels;
	}
}
