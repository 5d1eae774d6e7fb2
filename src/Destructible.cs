/// <summary>
/// A building or other large breakable (layer Buildings or Destructibles).
/// </summary>
public class Destructible : Damageable {

    public Destructible() {
        health = 150;
        xp = 10;
    }
}
