using UnityEngine;

/// <summary>
/// Base of every reaction asset; a ReactionCollection lists them and the scripts pick the kind
/// they need with "as".
/// </summary>
public abstract class Reaction : ScriptableObject {
}
