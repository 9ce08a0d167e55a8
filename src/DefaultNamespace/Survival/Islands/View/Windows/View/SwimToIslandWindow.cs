/*
 * Island popup view that switches between a swim layout and a waiting layout, depending on whether
 * the stored island model has a running timer. Update polls the game timer every frame and shows
 * the remaining cooldown as HH:MM:SS. Once the timer reads exactly 0, Update clears TimerId and
 * marks the island available, which flips the popup back to the swim layout on the next frame.
 * SetAvailableIsland must run before the window updates, because Update reads the model every
 * frame.
 */
using Acme.Localization.Controllers;
using Acme.Utils;
using DefaultNamespace.Survival.Islands.Windows.View;
using I2.Loc;
using Other.UISupport;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace DefaultNamespace.Survival.Islands.View.Windows.View
{
    public class SwimToIslandWindow : UIPopupWindow1Button
    {
        [Inject] private LocalizationManager _localization;
        [Inject] private GameTimer _gameTimer;
        [SerializeField] private Text _description;
        [SerializeField] private Text _time;
        [SerializeField] private Image _icon;
        [SerializeField] private GameObject _standartView;
        [SerializeField] private GameObject _waitingView;
        [SerializeField] private Text _waitingTimer;
        [SerializeField] private GameObject _buttonSwim;
        [SerializeField] private GameObject _buttonWait;
        [SerializeField] private Image[] _trophies;

        private IslandModel _model;
        
        /// <summary>
        /// Formats the time only. For example, 45 gives "45" plus the seconds word, and 125 gives 2
        /// and 5 with the minute and second words.
        /// </summary>
        public void SetTxtParameters(float dist, int time, int enemy)
        {
            int minutes = time / 60;
            int seconds = time % 60;
            
            if(minutes <= 0)
                _time.text = seconds + _localization.Get("Time", "Seconds");
            else
                _time.text = $"{minutes}{_localization.Get("Time", "Minute")} {seconds}{_localization.Get("Time", "Seconds")}";
        }

        public void SetIcon(string sprite)
        {
            Debug.Log("set sprite " +sprite);
            _icon.SetSprite(sprite);
        }

        public void SetTextDescription(string text)
        {
            _description.text = text.ToUpper();
        }

        public void SetAvailableIsland(IslandModel model)
        {
            _model = model;
            Debug.Log("Available=" + model.Available + ", timerId = " + _model.TimerId);
        }

        public void StopTimer()
        {
            _gameTimer.StopTimer(_model.TimerId);
        }

        public void SetTrophies(string[] trophies)
        {
            // Indexes trophies by this view's image count, so the array passed in needs at least
            // that many entries.
            for (int i = 0; i < _trophies.Length; i++)
            {
                _trophies[i].SetSprite(trophies[i]);
            }
        }
        
        
        private void Update()
        {
            _standartView.SetActive(_model.TimerId == 0);
            _waitingView.SetActive(_model.TimerId != 0);
            _buttonSwim.SetActive(_model.TimerId == 0);
            _buttonWait.SetActive(_model.TimerId != 0);
            
            if(_model.TimerId == 0)
                return;
            
            float time = _gameTimer.GetRemainingTime(_model.TimerId);
            
            
            // Only an exact 0 ends the wait. The model is changed in place, so the layout switch
            // shows on the next frame.
            if (time == 0)
            {
                _model.TimerId = 0;
                _model.Available = true;
                return;
            }
            
                
            
            int timeCost = (int)time;
            
            var hours = timeCost / 3600;
            var minutes = timeCost % 3600 / 60;
            // 3725 seconds gives 1 hour, 2 minutes and 5 seconds, shown as 01:02:05.
            var seconds = timeCost % 3600 % 60;
            _waitingTimer.text =  hours.ToString("D2") +":"+ minutes.ToString("D2") +":"+ seconds.ToString("D2");
        }
    }
}
