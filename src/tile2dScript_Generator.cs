/*
 * Holds one board tile's grid coordinates, local placement and letter. The letter is shown through
 * a child Text component that Init looks up, and it can be recoloured to black or to an entry of
 * the shared colour table.
 */
using UnityEngine;
using UnityEngine.UI;

public class tile2dScript_Generator : MonoBehaviour
{

    private Text m_Text;
    
    private Vector2 m_TileGridPosition;
    private Vector3 m_Position;
    private int m_tileIndex;
    private Animator m_Animation;

    /// <summary>
    /// SetColour indexes this table by word number, so valid indices are 0 to 12; a larger index
    /// throws IndexOutOfRangeException.
    /// </summary>
    public static Color[] colours = {
        new Color(1f, 0f, 0f),
        new Color(0f, 1f, 0f),
        new Color(0f, 0f, 1f),

        new Color(1f, 0.5f, 0.5f),
        new Color(1f, 0f, 1f),
        new Color(0f, 1f, 1f),

        new Color(0.1f, 0.5f, 1f),
        new Color(1f, 0.5f, 0.1f),
        new Color(1f, 0.1f, 0.5f),

        new Color(0.5f, 0.1f, 1f),
        new Color(0.2f, 0.6f, 1f),
        new Color(0.2f, 1f, 0.6f),

		new Color(1f, 1f, 1f),

	};

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Must run before any text or colour method, since they all use the Text component looked up
    /// here; the tile needs a child named Text.
    /// </summary>
    public void Init(int tileIndex)
    {
        m_tileIndex = tileIndex;

        Transform childTrans = transform.Find("Text");
        m_Text = childTrans.GetComponent<Text>();

    }
    
    public void SetText(string text)
    {
        m_Text.text = text;
    }

    public void SetTileGridPos(int x, int y)
    {
        m_TileGridPosition = new Vector2(x, y);
    }

    public Vector2 GetGridPosition()
    {
        return m_TileGridPosition;
    }

    public void SetTilePosition(float x, float y)
    {
        transform.localPosition = new Vector3(x, y);

        Vector3 pos = transform.position;
        float width = Screen.width;
        // Scales a 112-unit tile to the screen width against a 1140-pixel reference: at 570 pixels
        // wide, resize is 0.5 and the tile width is 56, so the point moves 28 left and 28 up.
        float resize = width / 1140.0f;
        float newTileWidth = 112 * resize;
        pos.x -= newTileWidth / 2;
        pos.y += newTileWidth / 2;


        m_Position = new Vector3(pos.x, pos.y);

    }

    public Vector3 GetPosition()
    {
        
        return transform.localPosition;
    }

    public string GetLetter()
    {
        return m_Text.text;
    }

    public void SetNormal()
    {
        m_Text.color = new Color(0f, 0f, 0f, 1f);
    }


    public void SetColour(int wordIndex)
    {
        m_Text.color = colours[wordIndex];
    }
}
