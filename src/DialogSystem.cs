/*
 * Shows dialog entries by index in a speech bubble and pauses game time while the bubble is open.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class DialogData
{
    public string npcname;
    public string dialog;
    /// <summary>
    /// Relative step to the next entry: 0 ends the conversation, and any other value is added to
    /// the current index.
    /// </summary>
    public int dialognext;
}
public class DialogSystem : MonoBehaviour
{
    public int dialogID;
    public GameObject speechBubble;
    public GameObject button;
    public GameObject rayblock;
    public GameObject charname;
    public GameObject text;
    public List<DialogData> dialogs;
    public float active;

    public void NewDialog(int i)
    {
        dialogID = i;
        charname.GetComponent<Text>().text = dialogs[dialogID].npcname;
        text.GetComponent<Text>().text = dialogs[dialogID].dialog;

        rayblock.SetActive(true);
        button.SetActive(true);
        speechBubble.SetActive(true);
        // Restarting at normalized time 0 replays the pop-in even when the bubble is already
        // showing, which happens each time Continue moves to a follow-up entry.
        speechBubble.GetComponent<Animator>().Play("BubbleBlipNoExit", -1, 0f);
        button.GetComponent<Animator>().Play("BubbleBlipNoExit");
        // A time scale of 0 halts scaled-time work, such as WaitForSeconds coroutines, until
        // Continue closes the dialog.
        Time.timeScale = 0;
    }

    public void Continue()
    {
        if (dialogs[dialogID].dialognext == 0)
        {
            speechBubble.GetComponent<Animator>().Play("BubbleBlipExit");
            button.GetComponent<Animator>().Play("BubbleBlipExit");
            rayblock.SetActive(false);
            Time.timeScale = 1;
        }
        else
        {
            // For example, entry 3 with dialognext 2 moves on to entry 5.
            dialogID += dialogs[dialogID].dialognext;
            NewDialog(dialogID);
        }
    }
}
