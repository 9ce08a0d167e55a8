using Acme.Analytics;
using Acme.Cloud.DataService.Interfaces;
using Acme.Joys;
using Acme.Localization.Controllers;
using Acme.Localization.Signals;
using Advertising;
using LoadLevelManager;
using LoadLevelManager.Signals;
using Push.Local;
using Setting.Models;
using Statistics;
using Statistics.Signals;
using UnityEngine;
using Zenject;
using DataService = Acme.DataService.DictionaryDataService;

namespace Installers
{
    /// <summary>
    /// Project-wide setup: what outlives a scene load. Persistence, localization, statistics,
    /// scene loading, player settings, and the ad and analytics services.
    /// </summary>
    public class ProjectInstaller : MonoInstaller
    {
        [SerializeField] private JoysPlayerSettings _joys;
        [SerializeField] private LocalPushManager.Settings _localPush = new LocalPushManager.Settings();

        public override void InstallBindings()
        {
            // The game's records are kept under their own keys ("Player.Data" ...), with no section;
            // the leaderboard has its own sectioned service in the GameOver scene.
            Container.Bind<IDataService>().FromMethod(_ => new DataService()).AsSingle();

            Container.DeclareSignal<LocalizationSignal.OnLanguageChanged>();
            Container.BindInterfacesAndSelfTo<LocalizationManager>().AsSingle().NonLazy();

            Container.DeclareSignal<StatisticsAdd>();
            Container.DeclareSignal<StatisticsInc>();
            Container.BindInterfacesAndSelfTo<StatisticsManager>().AsSingle().NonLazy();

            Container.DeclareSignal<UnloadLevel>();
            Container.BindInterfacesAndSelfTo<LevelManager>().AsSingle().NonLazy();

            // One joystick set for every scene; the settings write the look sensitivity into it.
            Container.BindInstance(_joys);
            Container.BindInterfacesAndSelfTo<GameSettings>().AsSingle().NonLazy();

            Container.BindInterfacesAndSelfTo<AdvertiseManager>().AsSingle();
            Container.BindInterfacesAndSelfTo<AnalyticsManager>().AsSingle();

            Container.BindInstance(_localPush);
        }
    }
}
