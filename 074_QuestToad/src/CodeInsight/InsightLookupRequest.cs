/*
 * Carries insight items from a lookup to one consumer through the ItemsAdded event. Batches that
 * arrive before anyone subscribes are buffered in pending, and the first subscription replays them
 * in order and drops the buffer. Completed sends a final marker batch: an empty list means a
 * secondary pass is available, and null means the lookup is done. All state changes happen under a
 * lock on the instance, and handlers are marshalled through Global when invoking is required.
 */
using System;
using System.Collections.Generic;
using Quest.Toad.Util;

namespace Quest.Toad.CodeInsight
{
   public class InsightLookupRequest : IInsightLookupRequest, IDisposable
   {
      private object tag;
      /// <summary>
      /// Non-null only until the first subscriber arrives or Dispose runs. While it exists, batches
      /// queue here.
      /// </summary>
      private List<List<IInsightItem>> pending = new List<List<IInsightItem>>();

      public InsightLookupRequest()
      {
         pending = new List<List<IInsightItem>>();
      }

      public object Tag
      {
         get { return tag; }
         set { tag = value; }
      }

      private AddItemsHandler itemsAdded;

      public event AddItemsHandler ItemsAdded
      {
         add
         {
            lock(this)
            {
               itemsAdded += value;
               if(pending != null)
               {
                  foreach (List<IInsightItem> pendingItems in pending)
                     InternalAddItems(pendingItems);
               }
               // From here on, every batch goes straight to the handlers.
               pending = null;
            }
         }
         remove
         {
            lock(this)
               itemsAdded -= value;
         }
      }

      public void AddItems(List<IInsightItem> items)
      {
         // Empty batches are dropped because an empty list is the secondary-pass marker used by
         // Completed.
         if(items.Count == 0)
            return;

         lock(this)
            InternalAddItems(items);
      }

      private void InternalAddItems(List<IInsightItem> items)
      {
         if(itemsAdded != null)
         {
            // Events are raised asynchronously on the thread Global marshals to when a call is
            // required, and synchronously otherwise.
            if(Global.InvokeRequired)
               Global.BeginInvoke(itemsAdded, this, new AddItemsArgs(items));
            else
               itemsAdded(this, new AddItemsArgs(items));
         }
         else
         {
            if(pending != null)
               pending.Add(items);
         }
      }

      public void Completed(bool hasSecondary)
      {
         List<IInsightItem> items;
         lock (this)
         {
            // The marker is an empty list for a secondary pass or null for completion.
            // AddItemsArgs turns it into HasSecondary or null Items.
            if (hasSecondary)
               items = new List<IInsightItem>();
            else
               items = null;

            if(pending != null)
               pending.Add(items);
            else
               InternalAddItems(items);
         }
      }

      public class AddItemsArgs
      {
         public readonly bool HasSecondary;
         public readonly List<IInsightItem> Items;

         public AddItemsArgs(List<IInsightItem> items)
         {
            // Null gives no items and HasSecondary false. An empty list gives HasSecondary true
            // with null Items.
            if (items != null)
            {
               if (items.Count == 0)
               {
                  this.HasSecondary = true;
                  return;
               }

               this.Items = items;
            }
         }
      }

      public delegate void AddItemsHandler(object sender, AddItemsArgs args);

      public bool Active
      {
         get
         {
            bool result;
            // The request is active while a subscriber is attached or batches can still be
            // buffered. Dispose makes it inactive, and GenerateInsight then stops collecting.
            lock (this)
               result = itemsAdded != null || pending != null;

            return result;
         }
      }

      public void Dispose()
      {
         lock(this)
         {
            pending = null;
            itemsAdded = null;
         }
      }
   }
}
