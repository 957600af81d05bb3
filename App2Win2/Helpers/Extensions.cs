/*
 * Extension helpers that run an action on each element, reorder an observable collection in place
 * using moves, and trim a Xamarin.Forms navigation stack down to its top page or to its root and
 * top pages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using System.Collections.ObjectModel;

namespace App2Win_2.Helpers
{
    public static class Extensions
    {
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (T element in source)
                action(element);
        }

        public static void Sort<T>(this ObservableCollection<T> collection, IComparer<T> comparer)
        {
            var sortableList = collection.ToList();
            sortableList.Sort(comparer);

            // Items before j already match the sorted order, so the search for sortableList[j]
            // starts at j. Equal items are interchangeable, so the first match is moved.
            for (int j = 0; j < sortableList.Count(); j++)
            {
                int oldIndex = j;
                while (!EqualityComparer<T>.Default.Equals(collection[oldIndex], sortableList[j]))
                    oldIndex++;
                collection.Move(oldIndex, j);
            }
        }

        public static void ShiftToLeaf(this INavigation Navigation)
        {
            while (Navigation.NavigationStack.Count > 1)
            {
                // Removes the bottom page each time until only the top page remains.
                Page page = Navigation.NavigationStack.ElementAt(0);
                Navigation.RemovePage(page);
            }
        }

        public static void RemoveAllIntermediates(this INavigation Navigation)
        {
            while (Navigation.NavigationStack.Count > 2)
            {
                // Index 0 is the root, so removing index 1 repeatedly leaves only the root and the
                // top page.
                Page page = Navigation.NavigationStack.ElementAt(1);
                Navigation.RemovePage(page);
            }
        }
    }
}
