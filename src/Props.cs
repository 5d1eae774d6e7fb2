/// <summary>
/// A small prop (layer Props), broken by attacks and by bumping into it.
/// </summary>
public class Props : Damageable {

    public Props() {
        health = 20;
        xp = 2;
    }
}
