/*
 * Draws the highlight that stretches over a dragged run of grid tiles. Init picks a square size by
 * difficulty. SetStartTile anchors the highlight on the first touched tile, and SetEndTile
 * stretches, centres and rotates it toward a tile in a straight line. EndTouch or FoundWord then
 * clear both tiles and play a closing animation. m_StartPosition holds the anchor and is
 * overwritten with the centre of the current span.
 */
using UnityEngine;

public class selectorScript : MonoBehaviour {

	Vector3 				m_StartPosition; 
	tile2DScript 			m_StartTile = null;
	tile2DScript 			m_EndTile = null;
	Animator				m_Animation = null;
	int selectorSize;
	bool isOpponentSelector;
	// Use this for initialization
	void Start () {
	
	}

	//Init
	public void Init()
	{
		// Square side in pixels: 112 by default, 90 for difficulty 1 and 72 for difficulty 2.
		selectorSize = 112;
		if (globals.selectedDifficulty == 1) { 
			selectorSize = 90;
		}

		if (globals.selectedDifficulty == 2) { 
			selectorSize = 72;
		}
		
		m_Animation = GetComponent<Animator>(); 

		//Reset size
		SetSize(selectorSize, selectorSize); 		
	}

	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// While a start tile is held, later calls only replay the animation; the start changes only
	/// after EndTouch or FoundWord clear it.
	/// </summary>
	public void SetStartTile (tile2DScript tile)
	{
		
		//Add animation 
		m_Animation.Play("Selector"); 

		//Only set the start once
		if (m_StartTile == null)
		{ 
			m_StartTile = tile; 
			m_StartPosition = tile.GetPosition () ; 
			transform.localPosition = m_StartPosition; 
		}
	}

	public void EndTouch ()
	{
		m_StartTile = null; 
		m_EndTile = null; 
		m_Animation.Play ("FadeOut"); 
	}

	public void SetEndTile (tile2DScript tile)
	{
		// Dragging back onto the start tile after an end tile was set collapses the selector to
		// one square on the start tile.
		if (m_StartTile == tile && m_EndTile != null)
		{
			m_StartPosition = m_StartTile.GetPosition () ; 
			m_EndTile = null; 
			transform.rotation = Quaternion.Euler(0.0f, 0.0f, 0.0f); 
			SetSize(selectorSize,selectorSize);
			return; 
		} 
		// Re-entering the current end tile, or the start tile while no end is set, changes
		// nothing.
		if (m_EndTile == tile || m_StartTile == tile) 
		{	
			return ;
		} 


		// Only tiles that IsOnDirection accepts relative to the start are used; any other tile
		// leaves the selector as it was.
		if (tile.IsOnDirection (m_StartTile))
		{
			m_EndTile = tile; 
			Vector2 startGrid = m_StartTile.GetGridPosition (); 
			Vector2 endGrid = m_EndTile.GetGridPosition ();
			Vector2 startPos = m_StartTile.GetPosition(); 
			Vector2 endPos = m_EndTile.GetPosition (); 
			 

			if (startGrid.y == endGrid.y)
			{
				// Rotation is reset because an earlier diagonal span may have left the selector
				// turned.
				transform.rotation = Quaternion.Euler(0.0f, 0.0f, 0.0f); 
				if (startGrid.x < endGrid.x) 
				{
					// The centre is the midpoint, and the width is the selector size plus the
					// pixel gap; e.g. start x 0, end x 224 and size 112 give centre 112 and width
					// 336.
					m_StartPosition.x = startPos.x + Mathf.Abs (startPos.x - endPos.x) / 2; 
					m_StartPosition.y = startPos.y; 
					GetComponent<RectTransform> ().sizeDelta = new Vector2 (selectorSize + Mathf.Abs (endPos.x - startPos.x), selectorSize); 
					transform.localPosition = m_StartPosition;
				} 
				else 
				{	
					m_StartPosition.x = endPos.x + Mathf.Abs (endPos.x - startPos.x) / 2; 
					m_StartPosition.y = startPos.y; 
					GetComponent<RectTransform>().sizeDelta = new Vector2(selectorSize + Mathf.Abs(endPos.x - startPos.x), selectorSize); 					
					transform.localPosition = m_StartPosition;
				} 

			}
			else if (startGrid.x == endGrid.x) 
			{ 
				transform.rotation = Quaternion.Euler (0.0f, 0.0f, 0.0f);				
				if (startGrid.y < endGrid.y) 
				{
					m_StartPosition.x = startPos.x ; 
					// A larger grid y sits lower here, so the centre moves down from the start.
					m_StartPosition.y = startPos.y - Mathf.Abs(startPos.y - endPos.y) / 2 ; 
					GetComponent<RectTransform>().sizeDelta = new Vector2(selectorSize, selectorSize + Mathf.Abs(endPos.y - startPos.y)); 
					transform.localPosition = m_StartPosition;
				} 
				else 
				{	
					m_StartPosition.x = endPos.x; 
					m_StartPosition.y = endPos.y - Mathf.Abs(endPos.y - startPos.y) / 2; 
					GetComponent<RectTransform>().sizeDelta = new Vector2(selectorSize, selectorSize + Mathf.Abs(startPos.y - endPos.y)); 	
					transform.localPosition = m_StartPosition;
				} 

			}
			else
			{ 
				// Diagonals are drawn only when the column and row steps are equal; otherwise the
				// end tile is recorded but the selector keeps its last shape.
				float rightWardCount = Mathf.Abs(endGrid.x - startGrid.x);
				float downWardCount = Mathf.Abs(endGrid.y - startGrid.y);

				if (rightWardCount == downWardCount)
				{ 
					float rotation = 0.0f; 
					if (startGrid.x < endGrid.x && startGrid.y < endGrid.y) {
						m_StartPosition.x = startPos.x + Mathf.Abs (startPos.x - endPos.x) / 2; 
						m_StartPosition.y = startPos.y - Mathf.Abs (startPos.y - endPos.y) / 2; 
						// The length adds half a selector size per grid step to the horizontal
						// pixel gap, and selectorSize/2 is integer division; e.g. size 112, two
						// steps and 224 px apart give 112 + 224 + 112 = 448.
						GetComponent<RectTransform> ().sizeDelta = new Vector2 (selectorSize + Mathf.Abs (endPos.x - startPos.x) + (endGrid.x - startGrid.x) * (selectorSize/2) , selectorSize); 
						transform.localPosition = m_StartPosition;
						// Down-right and up-left spans use 315 degrees, and the other two
						// diagonals use 45.
						rotation = 315f; 

					} else if (startGrid.x < endGrid.x && startGrid.y > endGrid.y) {
						m_StartPosition.x = startPos.x + Mathf.Abs (startPos.x - endPos.x) / 2; 
						m_StartPosition.y = startPos.y + Mathf.Abs (startPos.y - endPos.y) / 2; 
						GetComponent<RectTransform> ().sizeDelta = new Vector2 (selectorSize + Mathf.Abs (endPos.x - startPos.x) + (endGrid.x - startGrid.x) * (selectorSize / 2), selectorSize); 
						transform.localPosition = m_StartPosition;
						rotation = 45f; 
						
					} else if (startGrid.x > endGrid.x && startGrid.y < endGrid.y) {
						m_StartPosition.x = endPos.x + Mathf.Abs (endPos.x - startPos.x) / 2; 
						m_StartPosition.y = startPos.y - Mathf.Abs (startPos.y - endPos.y) / 2; 
						GetComponent<RectTransform> ().sizeDelta = new Vector2 (selectorSize + Mathf.Abs (startPos.x - endPos.x) + (startGrid.x - endGrid.x) * (selectorSize / 2), selectorSize); 
						transform.localPosition = m_StartPosition;
						rotation = 45f; 

					} else if (startGrid.x > endGrid.x && startGrid.y > endGrid.y) {
						m_StartPosition.x = endPos.x + Mathf.Abs (endPos.x - startPos.x) / 2; 
						m_StartPosition.y = endPos.y - Mathf.Abs (endPos.y - startPos.y) / 2; 
						GetComponent<RectTransform> ().sizeDelta = new Vector2 (selectorSize + Mathf.Abs (startPos.x - endPos.x) + (startGrid.x - endGrid.x) * (selectorSize / 2), selectorSize ); 
						transform.localPosition = m_StartPosition;
						rotation = 315f; 

					}
					transform.rotation = Quaternion.Euler(0.0f, 0.0f, rotation); 
				}

			}

		}
	}

	public tile2DScript GetEndTile ()
	{
		return m_EndTile; 
	}

	public tile2DScript GetStartTile ()
	{
		return m_StartTile; 
	}

	public void SetSize (float w, float h)
	{
		GetComponent<RectTransform> ().sizeDelta = new Vector2(w,h);
		// With no end tile the selector sits on m_StartPosition; otherwise it is offset from that
		// point by half the start-to-end distance, right and down.
		if (m_EndTile == null) 
		{
			transform.localPosition = m_StartPosition;
		} 
		else 
		{
			Vector2 startPos = m_StartTile.GetPosition(); 
			Vector2 endPos = m_EndTile.GetPosition (); 
			Vector3 offsetPosition = m_StartPosition; 
			offsetPosition.x = m_StartPosition.x + Mathf.Abs((startPos.x - endPos.x) / 2); 
			offsetPosition.y = m_StartPosition.y - Mathf.Abs((startPos.y - endPos.y) / 2); 
			transform.localPosition = offsetPosition; 

		}

	}


	public void FadeOut()
	{
	}

	public void FoundWord()
	{
		//AddAnimtion
		m_StartTile = null;
		m_EndTile = null; 
		// isOpponentSelector stays false until SetOpponent is called, and it decides which find
		// animation plays.
		if (isOpponentSelector) {
			m_Animation.Play ("FindWordOpponent"); 
		} else {
			m_Animation.Play ("FindWord"); 
		}
	}

	public void SetOpponent()
	{
		isOpponentSelector = true;
	}

}
