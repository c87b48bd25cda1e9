using UnityEngine;
using UnityEngine.UI;

public class wordFoundBarScript : MonoBehaviour {

    public Text wordFoundText;
    public Text wrongWordText;

    // Use this for initialization
    void Start () {

        wordFoundText.text = string.Empty;
        wrongWordText.text = string.Empty;

    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void SetWord(string word)
    {
        // Make sure any wrong word is gone
        Animator animator = gameObject.transform.GetComponent<Animator>();
        // Going back to idle first cancels a shake still playing from WordFailed.
        animator.Play("Word_Found_Bar_Idle");

        
        wordFoundText.text = word;


        // If the word is not empty, set the size of the font according to its length

        if(word != string.Empty)
        {
            var len = word.Length;

            // Shrinks 40 points per 12 letters: 6 letters give size 80, and 12 give 60. An empty
            // word keeps the previous size.
            float size = 40.0f * (len / 12.0f);
            Debug.Log("font size:  " + size);
            wordFoundText.fontSize = 100 - (int)size;
        }

    }

    public void WordFailed()
    {
        // Single-letter guesses are cleared with no sound or shake.
        if(wordFoundText.text.Length > 1)
        {
            AudioManager.Instance.PlayClip("WordWrong", false);
            // Play the animation of a shake left to right
            Animator animator = gameObject.transform.GetComponent<Animator>();
            animator.Play("Word_Found_Bar_Wrong");
            wrongWordText.text = wordFoundText.text;
            // Copies the size so the shaking text matches what was shown.
            wrongWordText.fontSize = wordFoundText.fontSize;
        }
        
        wordFoundText.text = string.Empty;
        
    }

    public void Clear()
    {
        wordFoundText.text = string.Empty;
    }

    public void WordFound(bool isOneWord, bool isSecret, string fullWord)
    {
        SetWord(fullWord);

        // isOneWord takes precedence over isSecret. The animation played here replaces the idle
        // one started by SetWord.
        if (isOneWord)
        {
            // Play the first word found animation
            Animator animator = gameObject.transform.GetComponent<Animator>();
            animator.Play("Word_Found_Bar_First");
        }
        else
        {
            if (isSecret)
            {
				Animator animator = gameObject.transform.GetComponent<Animator>();
                animator.Play("Word_Found_Box_Hidden");
            }
            else
            {
				Animator animator = gameObject.transform.GetComponent<Animator>();
                animator.Play("Word_Found_Bar_Correct");
            }
        }

        
    }

    public void HideWord()
    {

    }
}
