/*
 * Zenject signal carrying which status to restore by video and the button that was pressed.
 */
using Survival.Widgets.Enums;
using Survival.Widgets.UI.Button;
using UnityEngine;
using Zenject;

namespace Survival.Signals
{
    public class RestoreOnVideoSignal : Signal<RestoreOnVideoSignal, RestoringType, UISimpleButton> { }
    
}
