/*
 * Applies a tree of recorded property changes to a live object graph through reflection. A change
 * set is either passed in ready-made or read from a file with the formatter registered for
 * TestObjectChanges. Plain values are set first. Then each nested object property is read and the
 * same routine runs on it, and finally each collection property gets its create, modify and drop
 * actions. Collection items are matched on the identity property that PropertyFiller reports for
 * the item type. New items come from a parameterless method on the parent whose name the change
 * set supplies.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Quest.Toad.Doe.Components;
using Quest.Toad.Doe.Testing.Scripting;
using Quest.Toad.Serialization;

namespace Quest.Toad.Doe.Testing.Changes
{
    public static class PropertyLoader
    {
        /// <summary>
        /// Opens the file read-only and deserializes it before handing off to the object overload;
        /// FileMode.Open throws if the file does not exist.
        /// </summary>
        public static void ApplyChanges(Object properties, String fileName)
        {
            ApplyChanges(properties, Load(fileName));
        }

        /// <summary>
        /// A null change set does nothing, which also ends the recursion for nested entries. Order
        /// matters: plain properties are written before nested objects are read, so a nested change
        /// lands on whatever object the just-set property now holds.
        /// </summary>
        public static void ApplyChanges(Object properties, TestObjectChanges changes)
        {
            if (changes != null)
            {
                SetPropertyValues(properties, changes.Properties);
                foreach (var prop in changes.Objects)
                {
                    var propVal = GetPropertyValue(properties, prop.PropertyName);
                    ApplyChanges(propVal, prop);
                }
                foreach (var collection in changes.Collections)
                {
                    var populationVal = GetPropertyValue(properties, collection.PropertyName);
                    // The parent is passed along with the collection value because create actions
                    // look up the add method on the owning object, not on the collection.
                    ApplyCollectionChanges(properties, populationVal, collection);
                }
            }
        }

        private static TestObjectChanges Load(String fileName)
        {
            using (var file = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                return Formatters.GetFormatter<TestObjectChanges>().DeserializeFrom(file);
            }
        }

        private static void ApplyCollectionChanges(Object parent, Object collection, TestCollectionPropertyChanges collectionChanges)
        {
            foreach (var item in collectionChanges.Changes)
            {
                // Create calls the named method on the parent with no arguments and applies the
                // entry's nested changes to the object it returns.
                if (item.Value.ActionType == EnumActionType.Create)
                {
                    var method = parent.GetType().GetMethod(collectionChanges.AddNewItemMethod);
                    var result = method.Invoke(parent, null);
                    ApplyChanges(result, item.Value);
                }

                if (item.Value.ActionType == EnumActionType.Modify)
                {
                    // Modify and drop find the target by comparing the dictionary key with each
                    // item's identity value; a key that matches nothing is skipped without error.
                    var coll = FindCollectionItem(collection, item.Key);
                    if (coll != null)
                    {
                        ApplyChanges(coll, item.Value);
                    }
                }

                if (item.Value.ActionType == EnumActionType.Drop)
                {
                    var coll = FindCollectionItem(collection, item.Key);
                    if (coll != null)
                    {
                        var ls = collection as IList;
                        ls.Remove(coll);
                    }
                }
            }
        }

        /// <summary>
        /// Linear scan that resolves the identity property once, from the first item's runtime
        /// type, and reuses it for every later item. An empty collection returns null without
        /// resolving anything.
        /// </summary>
        private static Object FindCollectionItem(Object collection, Object value)
        {
            PropertyInfo identityProperty = null;
            foreach (var item in (IEnumerable)collection)
            {
                if (identityProperty == null)
                {
                    identityProperty = PropertyFiller.GetIdentityProperty(item.GetType());
                }
                var itemValue = identityProperty.GetValue(item, null);
                if (itemValue.Equals(value))
                {
                    return item;
                }
            }
            return null;
        }

        private static Object GetPropertyValue(Object properties, String propertyName)
        {
            var property = properties.GetType().GetProperty(propertyName);
            var value = property.GetValue(properties, null);
            return value;
        }

        private static void SetPropertyValues(Object properties, IEnumerable<TestPropertyChanges> propertyChanges)
        {
            foreach (var prop in propertyChanges)
            {
                SetPropertyValue(properties, prop.PropertyName, prop.Value);
            }
        }

        /// <summary>
        /// An unknown property name is ignored here, so a change set may name properties the target
        /// type lacks.
        /// </summary>
        private static void SetPropertyValue(Object target, String propertyName, Object value)
        {
            var property = target.GetType().GetProperty(propertyName);
            if (property != null)
            {
                property.SetValue(target, value, null);
            }
        }
    }
}
