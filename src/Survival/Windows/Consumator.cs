/*
 * Applies the effect of eating or using an item and updates storage. Apply fires the consume
 * signal only for food and consumables. When that succeeds and the item's OnConsume.Remove flag is
 * set, one unit is removed, and if a replacement uid is given, one replacement item is put into
 * the stack container. The Cell overload also records usage statistics and status messages, while
 * the Item overload removes the item from the container by uid.
 */
using Containers.Controllers;
using Containers.Models;
using Survival.Signals;
using Things.Models;
using Acme.Analytics;
using Statistics.Signals;
using UnityEngine;

namespace Survival.Windows
{
    public class Consumator
    {
        private readonly StackContainer _container;
        private readonly AnalyticsManager _analitics;
        private readonly Consume _consume;
        private readonly StatisticsInc _statisticsInc;
        private readonly EventMessage _eventMessage;

        public Consumator(StackContainer container, AnalyticsManager analitics, Consume consume, StatisticsInc statisticsInc, EventMessage eventMessage)
        {
            _container = container;
            _analitics = analitics;
            _consume = consume;
            _statisticsInc = statisticsInc;
            _eventMessage = eventMessage;
        }

        public bool Consumable(Item item)
        {
            return item != null && (item.Kind == Things.Enums.ThingClass.Food || item.Kind == Things.Enums.ThingClass.Consumable);
        }

        /// <summary>
        /// Null cells and empty cells do nothing. Apply runs before the Remove flag is checked, so
        /// an item with Remove off still fires the consume signal but stays in the cell and
        /// produces no messages.
        /// </summary>
        public void Consume(Cell cell)
        {
            if (cell == null) return;
            var item = cell.Thing;
            if (item == null) return;
            if (Apply(item) && item.OnConsume.Remove)
            {
                _statisticsInc.Fire("item.use." + item.Uid.Uid);

                if (item.OnConsume.Thirst > 0)
                {
                    // For example, Thirst 5 sends "ThirstUp. + 5"; a zero or negative value sends
                    // nothing.
                    _eventMessage.Fire("ThirstUp. + " + item.OnConsume.Thirst, EventMessageType.Status);
                }
                if (item.OnConsume.Hunger > 0)
                {
                    _eventMessage.Fire("HungerUp. + " + item.OnConsume.Hunger, EventMessageType.Status);
                }

                // The replacement goes into the stack container rather than back into the cell, so
                // the cell loses one unit and the container gains one replacement.
                if (!string.IsNullOrEmpty(item.OnConsume.Replacement))
                {
                    cell.Remove(1);
                    _container.Put(new ThingType(item.OnConsume.Replacement), 1);
                }
                else
                {
                    cell.Remove(1);
                }
            }
        }
        /// <summary>
        /// A null item does nothing, because Consumable returns false for null and the &amp;&amp;
        /// stops before Remove is read.
        /// </summary>
        public void Consume(Item item)
        {
            if (Apply(item) && item.OnConsume.Remove)
            {
                _container.Remove(item.Uid);
                if (!string.IsNullOrEmpty(item.OnConsume.Replacement))
                    _container.Put(new ThingType(item.OnConsume.Replacement), 1);
            }
        }

        /// <summary>
        /// Non-consumable items return false without firing the signal, and the &amp;&amp; in both
        /// Consume methods then skips removal.
        /// </summary>
        private bool Apply(Item item)
        {
            if (!Consumable(item)) return false;
            
            _consume.Fire(item);
            
            return true;
        }
    }
}
