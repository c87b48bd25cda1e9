/*
 * Drives one letter tile in a grid. It holds the tile's index, grid coordinates and letter, sends
 * pointer-down and pointer-enter events to the mainloop component on the object named Canvas, and
 * switches Animator states for select, deselect, hint and idle. Start freezes the intro animation
 * at zero speed until Flip resumes it after a delay. Init must run before SetText, GetLetter or
 * any colour method, since it finds the Text child they use.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.EventSystems;

public class tile2DScript : MonoBehaviour {
    private Text m_Text;
	private Vector2 m_TileGridPosition;
	private Vector3 m_Position;
	private int m_tileIndex;
	private Animator m_Animation;
	private bool selected = false;
	private bool showingHint = false;
	
	/// <summary>
	/// Gives one colour per word index; SetColour expects an index from 0 to 12, and any other
	/// index throws.
	/// </summary>
	private Color[] colours = {new Color(1, 0, 0), new Color(0, 1, 0), new Color(0, 0, 1), new Color(1, 1, 0), new Color(1, 0, 1), new Color(0, 1, 1), new Color(0.1f, .5f, 1), new Color(1, .5f, 0.1f), new Color(1, 0.1f, .5f), new Color(.5f, 0.1f, 1), new Color(0.2f, 0.6f, 1f), new Color(.2f, 1, .6f), new Color(1, 1, 1)};
	// Use this for initialization
	void Start () {

        showingHint = false;
		
		m_Animation = GetComponent<Animator>();
		
		// Needs an EventTrigger on the same object. Both entries pass the tile index to mainloop,
		// which is found by the Canvas name on every event.
		EventTrigger trigger = GetComponent<EventTrigger>();
        EventTrigger.Entry entryDown = new EventTrigger.Entry() { eventID = EventTriggerType.PointerDown };
        entryDown.callback.AddListener((data) => { OnPointerDownDelegate((PointerEventData)data); });
		trigger.triggers.Add(entryDown);
     
        EventTrigger.Entry entry = new EventTrigger.Entry() { eventID = EventTriggerType.PointerEnter };
        entry.callback.AddListener((data) => {OnPointerEnterDelegate ((PointerEventData)data);});
		trigger.triggers.Add(entry);


		// Speed 0 holds the intro on its first frame until Flip sets the speed back to 1.
		transform.GetComponent<Animator>().Play("TileAnimation_Intro");
		transform.GetComponent<Animator>().speed = 0;
	}
	
	public void OnPointerDownDelegate(PointerEventData data)
	{
		Debug.Log("OnPointerDownDelegate: " + m_tileIndex.ToString ());
		GameObject.Find("Canvas").GetComponent<mainloop>().onTileClick(m_tileIndex);
	}
	
	public void OnPointerEnterDelegate(PointerEventData data)
	{
		GameObject.Find("Canvas").GetComponent<mainloop>().onTileEnter(m_tileIndex);
	}

	// Update is called once per frame
	void Update () {
	}

	public void Init(int tileIndex) {

		m_tileIndex = tileIndex;
		Transform child = transform.Find ("Text");
		m_Text = child.GetComponent<Text>();
	}

	public void SetText(string text) {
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
        //position relative to screen (0,0) is middle of the screen.
		Vector3 pos = transform.position;

        //112 is the size in pixels of the tile used when the tiles were made 
        //they are being scaled to fit the window here
        float screenWidth = Screen.width;
        // Scales the tile's 112-pixel size by screen width against 1140. At 1140 pixels wide the
        // scaler is 1, so the stored point sits 56 left and 56 up; at 570 the scaler is 0.5 and
        // the shift is 28.
        float scaler = screenWidth / 1140f; //for standard ratio

        pos.x -= ((112f * scaler) / 2f);
        pos.y += ((112f * scaler) / 2f);
		m_Position = new Vector3(pos.x, pos.y);
	}
	public Vector3 GetPosition()
	{
		return transform.localPosition;
	}
    
	/// <summary>
	/// True when the other tile shares a column, a row or a diagonal. From (2,3), tile (5,6) has
	/// differences 3 and 3 and matches, while tile (4,6) has differences 2 and 3 and does not.
	/// </summary>
	public bool IsOnDirection(tile2DScript tile)
	{
		Vector2 tilePos = tile.GetGridPosition();
		if(m_TileGridPosition.x == tilePos.x)
			return true;
		if(m_TileGridPosition.y == tilePos.y)
			return true;
		float xDif = Mathf.Abs(tilePos.x - m_TileGridPosition.x);
		float yDif = Mathf.Abs(tilePos.y - m_TileGridPosition.y);
		if(xDif == yDif)
			return true;
		return false;
	}

	public string GetLetter()
	{
		return m_Text.text;
	}
	
	public void SetNormal()
	{
		m_Text.color = new Color(0, 0, 0, 1);
	}

	public void SetColour(int wordIndex)
	{
		m_Text.color = colours[wordIndex];
	}

	public void SetFound()
	{
		// Deselect(true) also clears any hint before the found colours are applied.
		Deselect (true);
		transform.GetComponent<Image> ().color = new Color(1, 1, 1, 1);
		m_Text.color = new Color(243f / 255f, 113f / 255f, 35f / 255f, 1);
	}

    public void ShowHint()
    {
        showingHint = true;
        transform.GetComponent<Animator>().Play("TileAnimation_Hint");
    }

	public void Select()
	{
		// A repeat select returns early, so the animation and click sound play once per selection.
		if(selected == true)
			return;
		transform.GetComponent<Animator>().Play("TileAnimation_Select");
		selected = true;
		AudioManager.Instance.PlayLetterClick();
	}
	public void Deselect(bool disableHint = true)
	{
		// An unselected tile only leaves its hint animation, and only when disableHint is true. A
		// selected tile plays the deselect animation, clears both flags and clicks.
		if(selected == false) {
            if (showingHint == true && disableHint == true)
            {
                showingHint = false;
                transform.GetComponent<Animator>().Play("TileAnimation_Idle");
            }

			return;
        }
		transform.GetComponent<Animator>().Play("TileAnimation_Deselect");
		selected = false;
		showingHint = false;
		AudioManager.Instance.PlayLetterClick();
	}
	public void StartFoundAnim(bool firstLetter, bool lastLetter)
	{
	}
	public void Flip(float delay)
	{
		StartCoroutine(ExecuteAfterTime(delay));
		
	}
	IEnumerator ExecuteAfterTime(float time) 
	{
		yield return new WaitForSeconds(time);
		transform.GetComponent<Animator>().speed = 1f;
	}

    public bool IsShowingHint()
    {
        return showingHint;
    }
}
