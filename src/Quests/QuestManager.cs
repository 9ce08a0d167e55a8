/*
 * Keeps the started quests in memory and writes the whole list to the data service under its key
 * after every change. Load replaces the list with the stored one, or with an empty one when
 * nothing is stored.
 */
using System.Collections.Generic;
using Acme.Cloud.DataService.Interfaces;
using Quests.Models;

namespace Quests
{
    /// <summary>
    /// The player's started quests, kept under "Quests.Data". The tutorial starts the quest of
    /// each step it reaches; a new player's quests are cleared.
    /// </summary>
    public class QuestManager
    {
        private const string SAVE_KEY = "Quests.Data";

        private readonly IDataService _dataService;
        private QuestsJson _json = new QuestsJson();

        public QuestManager(IDataService dataService)
        {
            _dataService = dataService;
        }

        /// <summary>
        /// Returns the live list, so changes made through it are only written on the next Start,
        /// Finish or Clear.
        /// </summary>
        public List<Quest> Started
        {
            get { return _json.Started; }
        }

        public void Load()
        {
            _json = _dataService.GetObject<QuestsJson>(SAVE_KEY) ?? new QuestsJson();
        }

        public void Clear()
        {
            _json = new QuestsJson();
            Save();
        }

        public void Start(string uid)
        {
            // A uid that is already started is neither added nor saved again, so each uid appears
            // at most once.
            if (Started.Exists(x => x.Uid == uid))
            {
                return;
            }

            Started.Add(new Quest { Uid = uid });
            Save();
        }

        public void Finish(string uid)
        {
            // Removes every entry with the uid. An unknown uid removes nothing but still saves.
            Started.RemoveAll(x => x.Uid == uid);
            Save();
        }

        private void Save()
        {
            _dataService.SetObject(SAVE_KEY, _json);
            _dataService.Save();
        }
    }
}
