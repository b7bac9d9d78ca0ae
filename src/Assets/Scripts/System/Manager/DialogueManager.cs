/*
 * Plays a dialogue tree in a UI panel: StartDialogue opens the panel at a root dialogue,
 * DisplayNextSentence rebuilds one button per answer and types the current message, and each click
 * calls SelectDialogMessage, which either fires the answer's event or moves ContinueDialog to the
 * chosen child node. While open, the cursor is free, the player component is disabled and
 * Inventory.AnotherPanelOpen is set; CloseDialog and Escape undo these. ContinueDialog null means
 * the root node is shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

public class DialogueManager : MonoBehaviour
{
    public Transform ButtonParent;
    public GameObject DialoguePanel;
    public Text nameText;
    public Text dialogueText;
    public Text AnswerText;
    public Button AnswerButton;
    public GameObject ButtonPrefab;
    /// <summary>
    /// Root node being played; ContinueDialog is the current nested node, or null while at the
    /// root.
    /// </summary>
    [SerializeField] private dialogue dialog;
    [SerializeField] private DialogMessage ContinueDialog;
    public Transform DialogParent;
    bool Open;

    private void Start()
    {
        // Overwrites any inspector value with this object's own transform.
        DialogParent = this.gameObject.GetComponent<Transform>();
    }

    public void StartDialogue(dialogue Dialogue)
    {
        DialoguePanel.SetActive(true);

        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        Inventory.AnotherPanelOpen = true;
        FindObjectOfType<Inventory>().Player.enabled = false;
        dialog = Dialogue;
        // Resetting to null makes a restarted dialogue begin at its root answers.
        ContinueDialog = null;
        nameText.text = Dialogue.Name;
        Open = true;
        DisplayNextSentence();
    }
    /// <summary>
    /// At the root, events only run when EnableEvents is also set; nested nodes check ActivedEvents
    /// alone. An event answer with no persistent listeners closes the dialog, and one with
    /// listeners is invoked without redrawing, leaving those listeners to continue. Without a next
    /// node the same node is redrawn.
    /// </summary>
    public void SelectDialogMessage(int i)
    {
        if (ContinueDialog == null)
        {
            if (dialog.EnableEvents&&dialog.ActivedEvents[i])
            {
                if (dialog.Events[i].GetPersistentEventCount() == 0)
                {
                    CloseDialog();
                    return;
                }
                dialog.Events[i].Invoke();
                return;
            }
            else
            {
                if (dialog.NextDialog.Count > i && dialog.NextDialog[i].Message != null)
                {
                    ContinueDialog = dialog.NextDialog[i];
                }
            }
            
        }
        else if (ContinueDialog != null)
        {
            if (ContinueDialog.ActivedEvents[i])
            {
                if (ContinueDialog.Events[i].GetPersistentEventCount() == 0)
                {
                    CloseDialog();
                    return;
                }
                ContinueDialog.Events[i].Invoke();
                return;
            }
            else
            {
                if (ContinueDialog.NextDialog.Count>i&& ContinueDialog.NextDialog[i] != null)
                {
                    ContinueDialog = ContinueDialog.NextDialog[i];
                    
                }
            }
        }

        DisplayNextSentence();
    }
    public void DisplayNextSentence()
    {
        // Destroy is deferred to the end of the frame, so childCount stays fixed while the old
        // buttons are cleared.
        for (int i = 0; i < ButtonParent.childCount; i++)
        {
            Destroy(ButtonParent.GetChild(i).gameObject);
        }
        if (ContinueDialog != null)
        {
            for (int i = 0; i < ContinueDialog.Answers.Length; i++)
            {

                // Copied per iteration so each click lambda captures its own answer index.
                int index = i;
                bool active = true;
                GameObject newButton = Instantiate(ButtonPrefab, ButtonParent);
                newButton.transform.GetChild(0).GetComponent<Text>().text = ContinueDialog.Answers[i];
                // A nested node with no children and NoDialogs false shows its answers faded and
                // unclickable.
                if (ContinueDialog.NextDialog.Count == 0&&!ContinueDialog.NoDialogs)
                {
                    active = false;
                    newButton.GetComponent<Image>().color = new Color(1,1,1,0.5f);
                }
                if (active)
                {
                    EventTrigger trigger = newButton.AddComponent<EventTrigger>();
                    var pointerClick = new EventTrigger.Entry();
                    pointerClick.eventID = EventTriggerType.PointerClick;
                    pointerClick.callback.AddListener((data) => { SelectDialogMessage(index); });
                    trigger.triggers.Add(pointerClick);
                }
                

            }
        }
        else
        {
            for (int i = 0; i < dialog.Answers.Length; i++)
            {
                GameObject newButton = Instantiate(ButtonPrefab, ButtonParent);
                newButton.transform.GetChild(0).GetComponent<Text>().text = dialog.Answers[i];
                EventTrigger trigger = newButton.AddComponent<EventTrigger>();
                var pointerClick = new EventTrigger.Entry();
                pointerClick.eventID = EventTriggerType.PointerClick;
                int index = i;
                pointerClick.callback.AddListener((data) => { SelectDialogMessage(index); });
                // A disabled root still lists its answers, faded and without click handling.
                if (dialog.Enabled) trigger.triggers.Add(pointerClick);
                if (!dialog.Enabled)
                {
                    newButton.GetComponent<Image>().color = new Color(1, 1, 1, 0.5f);
                }
            }
        }
        // Stops the previous typing so two messages never type into the same text at once.
        StopAllCoroutines();
        if (ContinueDialog == null)
        {
            StartCoroutine(TypeSentence(dialog.Message));
        }
        else
        {
            StartCoroutine(TypeSentence(ContinueDialog.Message));
        }

    }
    /// <summary>
    /// Reveals one character per frame.
    /// </summary>
    IEnumerator TypeSentence(string sentence)
    {
        dialogueText.text = "";
        foreach (char letter in sentence.ToCharArray())
        {
            dialogueText.text += letter;
            yield return null;
        }
    }

    public void CloseDialog()
    {
        DialoguePanel.SetActive(false);
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        Inventory.AnotherPanelOpen = false;
        FindObjectOfType<Inventory>().Player.enabled = true;
        Open = false;
    }
    private void Update()
    {
        if (Open)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                CloseDialog();
            }
        }
    }

    /// <summary>
    /// Removes the node from the NextDialog lists of whichever recorded parents are set.
    /// </summary>
    public void DeleteDialog(DialogMessage dialog)
    {
        if (dialog.UpDialog!=null)
        for (int i = 0; i < dialog.UpDialog.NextDialog.Count; i++)
        {
            if (dialog.UpDialog.NextDialog[i] == dialog)
            {
                dialog.UpDialog.NextDialog.RemoveAt(i);
            }
        }
        if (dialog.UpDialogue != null)
        for (int i = 0; i < dialog.UpDialogue.NextDialog.Count; i++)
        { 
            if (dialog.UpDialogue.NextDialog[i]==dialog)
            {
                dialog.UpDialogue.NextDialog.RemoveAt(i);
            }
        }
    }
}
