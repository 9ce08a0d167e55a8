/*
 * Asset listing drop container models, looked up by uid with a fallback to the first entry.
 */
using System.Collections.Generic;
using System.Linq;
using Survival.Components;
using UnityEngine;
using UnityEngine.Serialization;

namespace Survival.Models
{
    [CreateAssetMenu(menuName = "Survival/DropContainers", fileName = "DropContainers")]
    public class DropContainers : DownloadableScriptableObject
    {
        [SerializeField, FormerlySerializedAs("_containers")] private List<DropContainerModel> _containers;

        private List<DropContainerModel> _containersAvailable;

        /// <summary>
        /// SingleOrDefault throws if two models share the uid. With no match, the first model is
        /// returned, and that throws if the list is empty, for example after Clear.
        /// </summary>
        public DropContainerModel Get(string uid)
        {
            var theSelect = _containers.SingleOrDefault(x => x.Uid == uid);
            return theSelect != null ? theSelect : _containers[0];
        }

        public override void Clear()
        {
            _containers.Clear();
        }
    }
}
