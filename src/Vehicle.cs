/// <summary>
/// A vehicle (layer Vehicles), on the top object of its hierarchy in that layer.
/// </summary>
public class Vehicle : Damageable {

    public Vehicle() {
        health = 60;
        xp = 5;
    }
}
