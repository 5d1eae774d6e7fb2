using UnityEngine;

/// <summary>
/// A component holding the reactions of one thing, e.g. the items of one dress-up part.
/// </summary>
public class ReactionCollection : MonoBehaviour {

    public Reaction[] reactions = new Reaction[0];
}
