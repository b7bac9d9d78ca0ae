/*
 * Captures quest and dialogue state into serializable snapshot classes and writes it back into
 * live scene objects. QuestAndDialogData's constructor reads quests and dialogue components into
 * savedQuest and MainDialogData records. MainDialogData and NextDialogsData copy a dialogue's tree
 * of DialogMessage branches recursively, and NextDialogsData keeps null branches as null entries
 * so positions still match on load. On load, LoadQuestData rebuilds quest lists on the
 * QuestsManager. The DialogsData component pairs saved dialogue records with its dialogs list,
 * giving the n-th record to the n-th dialogue whose Save flag is set.
 */
using System.Collections.Generic;
using UnityEngine;

public class DialogsData : MonoBehaviour
{
    /// <summary>
    /// Filled in Start with the dialogue component of each DialogParent child, in child order;
    /// loading indexes into it, so it must be filled before Load or LoadDialogsData runs.
    /// </summary>
    public List<dialogue> dialogs;
    void Start()
    {
        DialogueManager dialogueManager = FindObjectOfType<DialogueManager>();
        for (int i = 0; i < dialogueManager.DialogParent.childCount; i++)
        {
            dialogs.Add(dialogueManager.DialogParent.GetChild(i).GetComponent<dialogue>());
        }

    }

   /// <summary>
   /// Hands the saved records to dialogues in order, skipping dialogues whose Save flag is false:
   /// with Save flags false, true, true, record 0 goes to dialog 1 and record 1 goes to dialog 2.
   /// Nothing changes when data is empty.
   /// </summary>
   public void Load(MainDialogData[] data)
    { 
        int saved = 0;
        for(int i = 0; i < dialogs.Count; i++)
        {
            if (data.Length != 0)
            {
                if (dialogs[i].Save)
                {
                    fillDialogue(data[saved++], i);
                }
            }
        }
    }
    /// <summary>
    /// Overwrites dialogue i with a saved record, then rebuilds its branches. Each non-null saved
    /// branch j picks the DialogMessage on the dialogue's child at the saved idDialog, puts it in
    /// slot j and fills it recursively. Null entries leave slot j as it was. InvokeSavedEvent runs
    /// last, after all fields and branches are set.
    /// </summary>
    public void fillDialogue(MainDialogData data, int i)
    {
        dialogs[i].Name = data.Name;
        dialogs[i].id = data.id;
        dialogs[i].Message = data.Message;
        dialogs[i].Answers = data.Answers;
        dialogs[i].ActivedEvents = data.ActivedEvents;
        dialogs[i].SavedEventActive = data.SavedEventActive;
        dialogs[i].EnableEvents = data.EnableEvents;
        for(int j = 0; j < data.NextDialog.Count; j++)
        {
            if(data.NextDialog[j] != null)
            {
                dialogs[i].NextDialog[j] = dialogs[i].transform.GetChild(data.NextDialog[j].idDialog).GetComponent<DialogMessage>();
                FillNextDialogue(data.NextDialog[j], dialogs[i].NextDialog[j]);
                
            }
        }
        dialogs[i].InvokeSavedEvent();
    }
    /// <summary>
    /// Recursive counterpart of fillDialogue for one branch message. Saved entries are matched to
    /// this message's NextDialog slots by position, and the loop touches them only when the message
    /// has at least one slot.
    /// </summary>
    public void FillNextDialogue(NextDialogsData data, DialogMessage dialog)
    {
        
        dialog.iddialog = data.idDialog;
        dialog.Message = data.Message;
        dialog.Answers = data.Answers;
        dialog.ActivedEvents = data.ActivedEvents;
        dialog.SavedEventActive = data.SavedEventActive;
        dialog.NoDialogs = data.NoDialogs;
        for (int i = 0; i < data.NextDialogs.Count; i++)
        {
            if (data.NextDialogs[i] != null && dialog.NextDialog.Count != 0)
            {
                // The existing slot is filled first, so its iddialog already holds the saved id
                // when the next line picks the child to put in that slot.
                FillNextDialogue(data.NextDialogs[i], dialog.NextDialog[i]);
                dialog.NextDialog[i] = dialog.transform.GetChild(dialog.NextDialog[i].iddialog).GetComponent<DialogMessage>();
            }
        }
        
        // Runs after the whole subtree is filled, so the event sees the restored child branches.
        dialog.InvokeSavedEvent();
    }
}
[System.Serializable]
public class MainDialogData
{
    public List<NextDialogsData> NextDialog;
    public int id;
    public string Name;
    public string Message;
    public string[] Answers;
    public bool[] ActivedEvents;
    public bool[] SavedEventActive;
    public bool EnableEvents;

    /// <summary>
    /// Snapshot of one dialogue; each branch is copied through NextDialogsData.FillSettings, which
    /// recurses down the tree. The arrays are assigned, not cloned, so the record shares them with
    /// the dialogue.
    /// </summary>
    public void FillSettings(dialogue dialog)
    {
        NextDialog = new List<NextDialogsData>();
        id = dialog.id;
        Name = dialog.Name;
        Message = dialog.Message;
        Answers = dialog.Answers;
        ActivedEvents = dialog.ActivedEvents;
        SavedEventActive = dialog.SavedEventActive;
        EnableEvents = dialog.EnableEvents;
        for (int i = 0; i < dialog.NextDialog.Count; i++)
        {
            NextDialogsData data = new NextDialogsData();        
            data.FillSettings(dialog.NextDialog[i]);
            NextDialog.Add(data);
        }
    }
}

[System.Serializable]
public class NextDialogsData
{
    public int idDialog;
    public string Message;
    public string[] Answers;
    public List<NextDialogsData> NextDialogs;
    public bool[] ActivedEvents;
    public bool[] SavedEventActive;
    public bool EnableEvents;
    public bool NoDialogs;

    /// <summary>
    /// Null branches are stored as null entries rather than skipped, so index i here still lines up
    /// with NextDialog slot i when loading.
    /// </summary>
    public void FillSettings(DialogMessage dialog)
    {
        NextDialogs = new List<NextDialogsData>();
        idDialog = dialog.iddialog;
        Message = dialog.Message;
        Answers = dialog.Answers;
        ActivedEvents = dialog.ActivedEvents;
        SavedEventActive = dialog.SavedEventActive;
        NoDialogs = dialog.NoDialogs;
        for(int i = 0; i < dialog.NextDialog.Count; i++)
        {
            NextDialogsData data = new NextDialogsData();
            if (dialog.NextDialog[i] != null)
            {
                data.FillSettings(dialog.NextDialog[i]);
                NextDialogs.Add(data);
            }
            else
            {
                NextDialogs.Add(null);
            }

        }
    }
}
[System.Serializable]
public class QuestAndDialogData
{
    public int[] questId;
    public List<savedQuest> QuestData;

    // dialogue
    public int[] dialogId;
    public List<MainDialogData> DialogsData;
    /// <summary>
    /// Builds one savedQuest per quest, index-aligned with questId. Talk quests are split by IsNew:
    /// new ones are stored whole in TalkQuests, and the rest keep only their Accepted flag in
    /// SavedNoNewAccept, in list order. Only dialogues with Save set get a record, in array order.
    /// </summary>
    public QuestAndDialogData(quest[] quests, dialogue[] dialogs)
    {
        questId = new int[quests.Length];
        QuestData = new List<savedQuest>();
        for (int i = 0; i < quests.Length; i++)
        {
            questId[i] = quests[i].QuestID;
            QuestData.Add(new savedQuest());
            QuestData[i].ItemQuests = new List<SavedItemQuest>();
            QuestData[i].TalkQuests = new List<SavedTalkQuest>();
            QuestData[i].SavedNoNewAccept = new List<bool>();
            QuestData[i].ActiveEvent = new bool[quests[i].ActivedEvents.Count];
            QuestData[i].WaypointIndex = quests[i].WaypointIndex;
            QuestData[i].Actived = quests[i].Actived;
            for (int j = 0; j < quests[i].ActivedEvents.Count; j++)
            {
                QuestData[i].ActiveEvent[j] = quests[i].ActivedEvents[j];
            }
            for (int k = 0; k < quests[i].QuestsItem.Count; k++)
            {
                QuestData[i].ItemQuests.Add(new SavedItemQuest(quests[i].QuestsItem[k]));
            }
            for (int j = 0; j < quests[i].QuestsTalk.Count; j++)
            {
                if (quests[i].QuestsTalk[j].IsNew)
                {
                    QuestData[i].TalkQuests.Add(new SavedTalkQuest(quests[i].QuestsTalk[j]));
                }
                else
                {
                    QuestData[i].SavedNoNewAccept.Add(quests[i].QuestsTalk[j].Accepted);
                }
                
            }
        }
        dialogId = new int[dialogs.Length];
        DialogsData = new List<MainDialogData>();
        for(int i = 0; i < dialogs.Length; i++)
        {
            if (dialogs[i].Save)
            {
                DialogsData.Add(new MainDialogData());
                DialogsData[DialogsData.Count - 1].FillSettings(dialogs[i]);
            }
        }
    }
    /// <summary>
    /// Rebuilds each saved quest on the manager from the QuestsParent child at the saved quest id,
    /// then reads questmag.Quests[i] as the quest for record i. Item quests are rebuilt from
    /// scratch; talk quests keep any list the quest already has and append the saved new ones.
    /// </summary>
    public QuestsManager LoadQuestData(QuestsManager questmag)
    {
        for (int i = 0; i < questId.Length; i++)
        {
            questmag.AddSaveQuest(questmag.QuestsParent.GetChild(questId[i]).GetComponent<quest>());
            if(questmag.Quests[i].QuestsTalk.Count == 0)
            {
                questmag.Quests[i].QuestsTalk = new List<QuestTalk>();
            }
            questmag.Quests[i].QuestsItem = new List<QuestItem>();
            for (int j = 0; j < questmag.Quests[i].ActivedEvents.Count; j++)
            {
               questmag.Quests[i].ActivedEvents[j] = QuestData[i].ActiveEvent[j];
            }
            for (int k = 0; k < QuestData[i].TalkQuests.Count; k++)
            {
                questmag.Quests[i].QuestsTalk.Add(new QuestTalk { IsNew = true });
                questmag.Quests[i].QuestsTalk[^1].NPCname = QuestData[i].TalkQuests[k].NPCNAME;
                questmag.Quests[i].QuestsTalk[^1].Accepted = QuestData[i].TalkQuests[k].Accepted;
                questmag.Quests[i].QuestsTalk[^1].Showing = QuestData[i].TalkQuests[k].Showing;
            }
            // Saved Accepted flags go onto the first entries by position. Example: talks [p0, p1]
            // plus one restored new talk gives [p0, p1, n0]; SavedNoNewAccept [true, false] sets
            // p0 and p1, and n0 keeps its own restored value.
            for (int k = 0; k < questmag.Quests[i].QuestsTalk.Count; k++)
            {
                if(k < QuestData[i].SavedNoNewAccept.Count)
                {
                    questmag.Quests[i].QuestsTalk[k].Accepted = QuestData[i].SavedNoNewAccept[k];
                }

            }
            for (int h = 0; h < QuestData[i].ItemQuests.Count; h++)
            {
                questmag.Quests[i].QuestsItem.Add(new QuestItem());
                questmag.Quests[i].QuestsItem[h].IdNeed = QuestData[i].ItemQuests[h].IdinInventory;
                // A null saved array leaves the fresh QuestItem's own AnotherIdNeed value in
                // place.
                if (QuestData[i].ItemQuests[h].AnotherIdNeed != null)
                {
                    questmag.Quests[i].QuestsItem[h].AnotherIdNeed = QuestData[i].ItemQuests[h].AnotherIdNeed;
                }
                questmag.Quests[i].QuestsItem[h].CountNeed = QuestData[i].ItemQuests[h].countItem;
                questmag.Quests[i].QuestsItem[h].Showing = QuestData[i].ItemQuests[h].showing;
                questmag.Quests[i].QuestsItem[h].WayPointIndex = QuestData[i].ItemQuests[h].WayPointIndex;
            }
            questmag.Quests[i].WaypointIndex = QuestData[i].WaypointIndex;
            questmag.Quests[i].Actived = QuestData[i].Actived;
            // Only quests saved as active are reselected, by their index in the rebuilt list.
            if(QuestData[i].Actived)
            {
                questmag.SelectSaveQuest(i);
            }
            
        }
        return questmag;
    }
    /// <summary>
    /// Pairs records the same way as DialogsData.Load: the inner scan skips dialogues whose Save
    /// flag is false, so record i lands on the i-th savable dialogue.
    /// </summary>
    public DialogsData LoadDialogsData(DialogsData Data)
    {
        int dialog = 0;
        for(int i = 0; i < DialogsData.Count; i++)
        {
            while (!Data.dialogs[dialog].Save) dialog++;
            Data.fillDialogue(DialogsData[i], dialog++);
        }
        return Data;
        
    }
}
[System.Serializable]
public class savedQuest
{

    public List<SavedItemQuest> ItemQuests;
    public List<SavedTalkQuest> TalkQuests;
    public List<bool> SavedNoNewAccept;
    public bool[] ActiveWaypoint;
    public bool[] ActiveEvent;
    public int WaypointIndex;
    public bool Actived;

}
[System.Serializable]
public class SavedItemQuest
{
    public int IdinInventory;
    public int[] AnotherIdNeed;
    public int countItem;
    public int WayPointIndex;
    public bool showing;


    public SavedItemQuest(QuestItem quest)
    {
        IdinInventory = quest.IdNeed;
        AnotherIdNeed = new int[quest.AnotherIdNeed.Length];
        for (int i = 0; i < quest.AnotherIdNeed.Length; i++)
        {
            AnotherIdNeed[i] = quest.AnotherIdNeed[i];
        }
        countItem = quest.CountNeed;
        showing = quest.Showing;
        WayPointIndex = quest.WayPointIndex;
    }


}
[System.Serializable]
public class SavedTalkQuest
{

    public string NPCNAME;
    public bool Accepted;
    public bool Showing;
    public SavedTalkQuest(QuestTalk quest)
    {
        NPCNAME = quest.NPCname;
        Accepted = quest.Accepted;
        Showing = quest.Showing;
    }

}
