/*
 * Serializable data holders: textures each paired with a maximum size, plus prefab lists and
 * boolean arrays. Neither class has any behaviour of its own.
 */
using System;
using UnityEngine;

[System.Serializable]
public class TextureItem {
  public Texture texture = null;
  public int maxTextureSize = 0;
}

[System.Serializable]
public class LowResource : MonoBehaviour {
  public TextureItem[] list;
  public Prefabs prefabs;
  public BasePlant[] plantPrefabs;
  public BaseEnemy[] enemyPrefabs;
  
  public bool[] plantPrefabsCheck;
  public bool[] enemyPrefabsCheck;
}
