/*
 * Serializable pairing of one material with a list of texture names.
 */
using System;
using UnityEngine;

[System.Serializable]
public class RetinaResourceItem {
  public Material mat;
  public string[] textureNames;
}
