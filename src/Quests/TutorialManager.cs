using Acme.Cloud.DataService.Interfaces;
using DefaultNamespace.Survival.Tutorials;

namespace Quests
{
    /// <summary>
    /// The tutorial's progress, kept under "Tutorial.Data" for the install, so a new player after
    /// a death keeps it. Each TutorialStepDone moves to the next step and starts its quest
    /// ("Tutorial03" for step 3); the home button opens at step 11 and the map at step 20, and
    /// finishing step 20 ends the tutorial and fires TutorialDone.
    /// </summary>
    public class TutorialManager
    {
        private const string SAVE_KEY = "Tutorial.Data";
        private const int LAST_STEP = 20;

        private readonly IDataService _dataService;
        private readonly QuestManager _questManager;
        private readonly TutorialDone _tutorialDone;
        private TutorialJson _json;

        public TutorialManager(IDataService dataService, QuestManager questManager,
            TutorialStepDone tutorialStepDone, TutorialDone tutorialDone)
        {
            _dataService = dataService;
            _questManager = questManager;
            _tutorialDone = tutorialDone;

            Load();
            tutorialStepDone.Listen(OnStepDone);
        }

        public TutorialJson GetJson()
        {
            return _json;
        }

        public int CurrentTutorial()
        {
            return _json.Step;
        }

        public void Load()
        {
            _json = _dataService.GetObject<TutorialJson>(SAVE_KEY) ?? new TutorialJson();
        }

        private void OnStepDone(string uid)
        {
            if (_json.IsTutorialDone)
            {
                return;
            }

            _questManager.Finish(QuestUid(_json.Step));

            if (_json.Step >= LAST_STEP)
            {
                _json.IsTutorialDone = true;
                Save();
                _tutorialDone.Fire();
                return;
            }

            _json.Step++;
            _questManager.Start(QuestUid(_json.Step));
            Save();
        }

        private static string QuestUid(int step)
        {
            return "Tutorial" + step.ToString("00");
        }

        private void Save()
        {
            _dataService.SetObject(SAVE_KEY, _json);
            _dataService.Save();
        }
    }
}
