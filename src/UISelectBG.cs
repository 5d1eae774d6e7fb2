/*
 * Sets the scene background sprite, either from SpriteSet or loaded from Resources by SpritePath,
 * using the index saved in PlayerPrefs "BGIndex" (DefaultIndex if none is saved). WalkButton's
 * sprite is kept matching that index. SelectBG saves and applies a new index, and ChangeState
 * toggles a sliding panel between two textures and animator triggers.
 */
using UnityEngine;

public class UISelectBG : MonoBehaviour
{
    public SpriteRenderer SpriteBG;
    public Sprite[] SpriteSet;
    public UIButton WalkButton;
    public string[] WalkButtonSprites;
    public bool IsDynamicLoading;
    public string[] SpritePath;

    public UITexture DownButton;
    public Texture[] TextureSet;
    public Animator UIMove;

    public int DefaultIndex = 0;
    private bool IsDown = false;

    void Start()
    {
        // An object tagged "BG", if present, replaces the SpriteBG set in the inspector.
        GameObject tmpGameObject = GameObject.FindGameObjectWithTag("BG");
        if (tmpGameObject)
        {
            SpriteBG = tmpGameObject.GetComponent<SpriteRenderer>();
        }
        int index = PlayerPrefs.GetInt("BGIndex", DefaultIndex);
        if (IsDynamicLoading)
        {
            SpriteBG.sprite = Resources.Load(SpritePath[index], typeof(Sprite)) as Sprite;
        }
        else
        {
            SpriteBG.sprite = SpriteSet[index];
        }
        SetButtonState(index);
    }

    public void SelectBG(string index)
    {
        // A button string such as "2" becomes index 2. SpritePath or SpriteSet, and
        // WalkButtonSprites if WalkButton is set, need an entry at that index.
        int indexInt = int.Parse(index);
        PlayerPrefs.SetInt("BGIndex", indexInt);
        if (IsDynamicLoading)
        {
            SpriteBG.sprite = Resources.Load(SpritePath[indexInt], typeof(Sprite)) as Sprite;
        }
        else
        {
            SpriteBG.sprite = SpriteSet[indexInt];
        }
        SetButtonState(indexInt);
    }

    public void ChangeState()
    {
        // IsDown starts false, so the first call uses texture 1 and "Move", and the next call uses
        // texture 0 and "Back".
        if (IsDown)
        {
            IsDown = false;
            DownButton.mainTexture = TextureSet[0];
            UIMove.SetTrigger("Back");
        }
        else
        {
            IsDown = true;
            DownButton.mainTexture = TextureSet[1];
            UIMove.SetTrigger("Move");
        }
    }

    private void SetButtonState(int index)
    {
        if (WalkButton)
        {
            WalkButton.normalSprite = WalkButtonSprites[index];
        }
    }
}
