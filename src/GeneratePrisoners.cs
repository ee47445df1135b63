using UnityEngine;

/// <summary>
/// Sits in each level, where EndPoint looks it up; nothing calls a member of it.
/// </summary>
public class GeneratePrisoners : MonoBehaviour {
}
