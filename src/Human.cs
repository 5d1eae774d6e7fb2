/// <summary>
/// A person or enemy (layer Human or Enemies): weak, little XP.
/// </summary>
public class Human : Damageable {

    public Human() {
        health = 10;
        xp = 1;
    }
}
