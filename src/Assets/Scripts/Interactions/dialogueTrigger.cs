/*
 * Defines a dialogue tree: dialogue is the root node with a speaker name, message and answers, and
 * each DialogMessage is a nested node reached by choosing an answer. Both keep per-answer lists
 * (Answers, Events, ActivedEvents, NextDialog) that are matched by answer index. The editing
 * methods share hidden state: SelectAnswerID picks the slot and ChangeAnswer stages the text that
 * ChangeDialog and the insert methods later use, so those two calls must come first.
 * dialogueTrigger hands the root node to the scene's DialogueManager to start playback.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
/// <summary>
/// Root node; DialogueManager reads Answers, Enabled, EnableEvents, ActivedEvents, Events and
/// NextDialog here by the same answer index.
/// </summary>
public class dialogue : MonoBehaviour
{
    public int id;
    public string Name;
    public string Message;
    [Tooltip("Активно?")]
    public bool Enabled=true;
    public string[] Answers;
    /// <summary>
    /// Per-answer flags; when an entry is true and EnableEvents is on, choosing that answer fires
    /// Events[i] instead of advancing.
    /// </summary>
    public bool[] ActivedEvents;
    public bool EnableEvents;
    public bool Save=true;
    public bool[] SavedEventActive;
    public List<UnityEvent> SavedEvents;
    public List<UnityEvent> Events;
    public List<DialogMessage> NextDialog;

    /// <summary>
    /// Appends the Event of each child carrying QuestSavedEvent and invokes it when the flag at
    /// that child's position is set, so SavedEventActive needs an entry per child index; each call
    /// appends again.
    /// </summary>
    public void InvokeSavedEvent()
    {
        for (int i = 0; i < this.gameObject.transform.childCount; i++)
        {
            if (this.gameObject.transform.GetChild(i).GetComponent<QuestSavedEvent>())
            {
                SavedEvents.Add(this.gameObject.transform.GetChild(i).GetComponent<QuestSavedEvent>().Event);
                if (SavedEventActive[i])
                {
                    SavedEvents[SavedEvents.Count - 1].Invoke();
                }
            }
        }
    }

    /// <summary>
    /// Answer slot chosen by SelectAnswerID and used by AddDialog, ChangeDialog and SelectAction.
    /// </summary>
    private int answerid;
    /// <summary>
    /// Text staged by ChangeAnswer for ChangeDialog and the insert methods.
    /// </summary>
    private string ChangedMessage;
    public void SelectAnswerID(int id)
    {
        answerid = id;
    }
    public void AddDialog(DialogMessage selectedDialog)
    {
        NextDialog.Insert(answerid, selectedDialog);
    }
    public void DeleteDialog(int id)
    {
        NextDialog.RemoveAt(id);
    }
    public void ChangeAnswer(string message)
    {
        ChangedMessage = message;
    }
    public void ChangeDialog(DialogMessage dialog)
    {
        dialog.Answers[answerid] = ChangedMessage;
    }

    /// <summary>
    /// Removes one answer from Answers and Events, and from NextDialog and ActivedEvents only when
    /// they are long enough; e.g. with 3 answers and answerID 1, Answers shrinks to 2 and later
    /// entries shift down one index. Events must hold the index or RemoveAt throws.
    /// </summary>
    public void DeleteAnswerMain(int answerID)
    {
        List<string> dialogs=new List<string>(Answers);
        dialogs.RemoveAt(answerID);
        Events.RemoveAt(answerID);
        if (NextDialog.Count > answerID && NextDialog.Count != 0)
        {
            NextDialog.RemoveAt(answerID);
        }
        if (ActivedEvents.Length > answerID && ActivedEvents.Length != 0)
        {
            List<bool> act = new List<bool>(ActivedEvents);
            act.RemoveAt(answerID);
            ActivedEvents = act.ToArray();
        }
        Answers = dialogs.ToArray();

    }
    public void AddMessageInMessageDialog(int id)
    {
        List<string> dialogs = new List<string>(Answers);
        dialogs.Insert(id, ChangedMessage);
        Answers = dialogs.ToArray();
    }
    public void SelectAction(DialogEvent events)
    {
        Events.Insert(answerid,events.Event);
    }
    public void ActiveSavedEvent(int id)
    {
        SavedEventActive[id] = true;
    }
    public void UnActiveSavedEvent(int id)
    {
        SavedEventActive[id] = false;
    }

}
/// <summary>
/// Nested node; NoDialogs false with an empty NextDialog makes DialogueManager fade its answers.
/// UpDialog or UpDialogue is the parent that DialogueManager.DeleteDialog unlinks it from.
/// </summary>
public class DialogMessage : MonoBehaviour
{
    public int iddialog;
    [Tooltip("Персонаж скажет")]
    [Multiline(5)]
    public string Message;
    [Tooltip("Ответы")]
    public string[] Answers;
    [Tooltip("Следующий диалог")]
    public List<DialogMessage> NextDialog;
    [Tooltip("Есть диалоги?")]
    public bool NoDialogs;
    [Header("Events")]
    [Tooltip("Активные ивенты")]
    public bool[] ActivedEvents;
    public List<UnityEvent> Events;
    public List<UnityEvent> SavedEvents;

    public bool[] SavedEventActive;
    [Header("OtherSettings")]
    public DialogMessage UpDialog;
    public dialogue UpDialogue;

    public void InvokeSavedEvent()
    {
        for (int i = 0; i < this.gameObject.transform.childCount; i++)
        {
            if (this.gameObject.transform.GetChild(i).GetComponent<QuestSavedEvent>())
            {
                SavedEvents.Add(this.gameObject.transform.GetChild(i).GetComponent<QuestSavedEvent>().Event);
                if (SavedEventActive[i])
                {
                    SavedEvents[SavedEvents.Count - 1].Invoke();
                }
            }
        }
    }

    private int answerid;
    private string ChangedMessage;
    public void SelectAnswerID(int id)
    {
        answerid = id;
    }
    public void AddDialog(DialogMessage selectedDialog)
    {
        NextDialog.Insert(answerid, selectedDialog);
    }
    public void DeleteDialog(int id)
    {
        NextDialog.RemoveAt(id);
    }
    public void ChangeAnswer(string message)
    {
        ChangedMessage = message;
    }
    /// <summary>
    /// Unlike the root version, writes the staged text into this node's own Answers at the given
    /// index.
    /// </summary>
    public void ChangeDialog(int answerID)
    {
        Answers[answerID] = ChangedMessage;
    }
    
    public void DeleteAnswer(int answerID)
    {
        List<string> dialogs = new List<string>(Answers);
        dialogs.RemoveAt(answerID);
        Events.RemoveAt(answerID);
        if (NextDialog.Count > answerID && NextDialog.Count != 0)
        {
            NextDialog.RemoveAt(answerID);
        }
        if (ActivedEvents.Length > answerID && ActivedEvents.Length != 0)
        {
            List<bool> act = new List<bool>(ActivedEvents);
            act.RemoveAt(answerID);
            ActivedEvents = act.ToArray();
        }
        Answers = dialogs.ToArray();

    }
    public void AddMessageInDialog(int id)
    {
        List<string> dialogs = new List<string>(Answers);
        dialogs.Insert(id, ChangedMessage);
        Answers = dialogs.ToArray();
    }
    public void SelectActionMessage(DialogEvent events)
    {
        Events.Insert(answerid, events.Event);
    }
    public void ActiveSavedEvent(int id)
    {
        SavedEventActive[id] = true;
    }
    public void UnActiveSavedEvent(int id)
    {
        SavedEventActive[id] = false;
    }
}

public class dialogueTrigger : MonoBehaviour
{

    public dialogue Dialogue;

    /// <summary>
    /// Looks up the DialogueManager in the scene on each call and starts it at this root node.
    /// </summary>
    public void TriggerDialogue()
    {
        FindObjectOfType<DialogueManager>().StartDialogue(Dialogue);
        
    }
}
