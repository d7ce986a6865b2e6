/*
 * Static helpers for WinForms controls and for sorted generic lists: separator replacement in
 * strings, scaling icons and images into square bitmaps, mouse-wheel scrolling, and sorted
 * insertion, merging, intersection and subtraction of lists. The list helpers rely on
 * List<T>.BinarySearch, so every list that is searched must already be sorted by the same
 * comparer, either by the caller or through the Sort flags, which sort the caller's list in place.
 * Several methods change or return the caller's own lists rather than copies. The icon scaler
 * passes its result to the image scaler, and the wheel overload picks a direction and calls the
 * bool overload.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Solnolia.Common.Components.Generics
{
    public static class StaticFunctions
    {
        /// <summary>
        /// Number of scroll units added to or taken from ScrollProperties.Value for each wheel
        /// event in ScrollControl; the result is then clamped to the bar's Minimum and Maximum.
        /// </summary>
        public const int ScrollWithMouseWheelStep = 50;

        /// <summary>
        /// replaces the pathSeparator
        /// </summary>
        /// <param name="input"></param>
        /// <param name="oldPathSeparator">should be either Directory.SeparatorChar or FileNameSeparatorChar</param>
        /// <param name="newPathSeparator">should be either Directory.SeparatorChar or FileNameSeparatorChar</param>
        /// <returns></returns>
        public static string ReplacePathSeparator(string input, string oldPathSeparator, string newPathSeparator)
        {
            // Null or empty input gives string.Empty, never null, so callers can chain string
            // calls on the result.
            if (string.IsNullOrEmpty(input))
            {
                return string.Empty;
            }

            // A null or empty separator, or old and new separators that are equal (ordinal
            // compare), returns the input unchanged. This avoids calling string.Replace, which
            // throws on a null or empty old value.
            if (  string.IsNullOrEmpty (newPathSeparator) || string.IsNullOrEmpty(oldPathSeparator) || newPathSeparator.Equals(oldPathSeparator))
            {
                return input;
            }

            return input.Replace(oldPathSeparator, newPathSeparator);
        }

        /// <summary>
        /// This methode will resize an Icon and create a bitmap with an maximum dimension of imageSize and returns the bitmap
        /// This method will automatically call "ScaleToFixedSize (Image)"
        /// Caller has to call  dispose  on the bitmap after use
        /// </summary>
        /// <param name="icon"></param>
        /// <param name="maxImageSize"></param>
        /// <returns></returns>
        public static Bitmap ScaleToFixedSize(Icon icon, int maxImageSize, Color backgroundColor)
        {
            float maxDimX = 0;
            float maxDimY = 0;
            float diag = 0;

            // These are the scale factors that would make each side exactly maxImageSize, and the
            // smaller one is kept so that both sides fit. Example: a 32x48 icon with maxImageSize
            // 16 gives 0.5 and 0.333, so diag is 0.333 and the icon is requested at 10x16.
            maxDimX = (float)maxImageSize / icon.Width;
            maxDimY = (float)maxImageSize / icon.Height;

            if (maxDimY < maxDimX)
            {
                diag = maxDimY;

            }
            else
            {
                diag = maxDimX;

            }
            // Get the source image's width and height

            int newWidth = (int)(icon.Width * diag);
            int newHeight = (int)(icon.Height * diag);

            // The resized icon and its bitmap are only intermediates. The image overload draws
            // them into a new bitmap before the using blocks dispose them, so the returned bitmap
            // does not depend on them and the caller owns it.
            using (Icon newIcon = new Icon(icon, new Size(newWidth, newHeight)))
            using (Bitmap iconBitmap = newIcon.ToBitmap())
            {
                return (ScaleToFixedSize(iconBitmap, maxImageSize,backgroundColor) );
            }
        }


        /// <summary>
        /// This methode will resize an image and create a bitmap with an maximum dimension of imageSize and returns the bitmap
        /// the resulting bitmap has the backgroundColor
        /// Caller has to call  dispose  on the bitmap after use
        /// </summary>
        /// <param name="image"></param>
        /// <param name="maxImageSize"></param>
        /// <returns></returns>
        public static Bitmap ScaleToFixedSize(Image image, int maxImageSize, Color backgroundColor)
        {
            // A null image returns null instead of throwing. Callers must check the result,
            // because failures inside the try also return null.
            if (image == null)
            {
                return null;
            }

            try
            {
                // Get the source image's width and height
                int sourceWidth = image.Width;
                int sourceHeight = image.Height;
                // Create the top, left starting position for the dest image
                int destination_X = 0;
                int destination_Y = 0;
                int origin_X = 0;
                int origin_Y = 0;
                float maxDimX = 0;
                float maxDimY = 0;
                float diag = 0;
                // Find out how we need to transform the image to fit
                //    within the new maximum height and width
                maxDimX = (float)maxImageSize / sourceWidth;
                maxDimY = (float)maxImageSize / sourceHeight;

                // The smaller ratio keeps both edges within maxImageSize, and the other axis gets
                // an offset that centres the image. Example: a 200x100 image with maxImageSize 50
                // gives ratios 0.25 and 0.5, so diag is 0.25, the drawn size is 50x25 and
                // destination_Y is (50 - 25) / 2 = 12.
                if (maxDimY < maxDimX)
                {
                    diag = maxDimY;
                    // Position the image in the center
                    destination_X = (int)((maxImageSize - (sourceWidth * diag)) / 2);
                }
                else
                {
                    diag = maxDimX;
                    // Position the image in the center
                    destination_Y = (int)((maxImageSize - (sourceHeight * diag)) / 2);
                }
                // Store the size of the transformed source image
                int scaled_width = (int)(sourceWidth * diag);
                // The casts truncate, so the drawn size can be a pixel short on the limiting side
                // and the centring offset rounds down.
                int scaled_height = (int)(sourceHeight * diag);

                 // allocate a new image with the calculated destination Size
                Bitmap newImage = new Bitmap(maxImageSize,
                  maxImageSize, PixelFormat.Format24bppRgb);
                // Keep the source image's resolution (a bitmap made in memory under Mono has none)
                if (image.HorizontalResolution > 0 && image.VerticalResolution > 0)
                newImage.SetResolution(image.HorizontalResolution,
                  image.VerticalResolution);
                // Draw the source image into the destination image
                Graphics newGraphics = Graphics.FromImage(newImage);

                // The whole square is filled with backgroundColor first, so the bands left beside,
                // or above and below, the centred image show that colour. The bitmap is 24 bpp
                // RGB, so it has no transparency.
                newGraphics.Clear(backgroundColor);

                // Set the InterpolationMode  to give 
                //    the highest quality picture transformation
                newGraphics.InterpolationMode =
                  InterpolationMode.HighQualityBicubic;
 
                // Create a rectangle for the destination image
                Rectangle destinationRectangle = new Rectangle(
                  destination_X, destination_Y, scaled_width, scaled_height);
                // Create a rectangle for the source image
                Rectangle sourceRectangle = new Rectangle(
                  origin_X, origin_Y, sourceWidth, sourceHeight);


                // DrawImage scales the full source rectangle into the destination rectangle, in
                // pixels. The Graphics is disposed before returning, while the bitmap goes to the
                // caller, who must dispose it.
                newGraphics.DrawImage(image,
                    destinationRectangle, sourceRectangle,
                    GraphicsUnit.Pixel);
                // Free up the memory
                newGraphics.Dispose();
                return newImage;
            }
            catch (Exception exep)
            {
                // Any failure while creating or drawing the bitmap is written to standard error
                // and reported as null, the same result as a null input.
                Console.Error.WriteLine(exep.ToString());
                return null;
            }
        }

        /// <summary>
        /// This methode scrolls the controlWithScrollbars if the mouse is inside the controls - bounds
        /// </summary>
        /// <param name="controlWithScrollbars"></param>
        /// <param name="scrollDown"></param>
        /// <param name="horizontalScrollbars"></param>
        /// <returns></returns>
        public static bool ScrollControl(System.Windows.Forms.ScrollableControl controlWithScrollbars, bool scrollDown, bool horizontalScrollbars)
        {
            // Returns true only when a scroll value was actually set. For that the control must be
            // non-null and visible, the cursor must be inside its client area, and the chosen
            // scroll bar must be shown.
            if (controlWithScrollbars != null)
            {
                if (controlWithScrollbars.Visible)
                {
                    // Control.MousePosition is in screen coordinates; PointToClient converts it so
                    // it can be tested against ClientRectangle, which starts at 0,0.
                    if (controlWithScrollbars.ClientRectangle.Contains(controlWithScrollbars.PointToClient(System.Windows.Forms.Control.MousePosition)))
                    {
                        System.Windows.Forms.ScrollProperties currentScrollProperties = null;

                        if (horizontalScrollbars)
                        {
                            currentScrollProperties = controlWithScrollbars.HorizontalScroll;
                        }
                        else
                        {
                            currentScrollProperties = controlWithScrollbars.VerticalScroll;
                        }

                        if (currentScrollProperties == null || currentScrollProperties.Visible == false)
                        {
                            return false;
                        }

                        int scrollValue = 0;

                        // With scrollDown, Value drops by the step and stops at Minimum; otherwise
                        // it rises and stops at Maximum. Example: Value 30 and Minimum 0 with
                        // scrollDown give 30 - 50 = -20, which is clamped to 0.
                        if (scrollDown)
                        {
                            scrollValue = currentScrollProperties.Value - ScrollWithMouseWheelStep;

                            if (scrollValue < currentScrollProperties.Minimum)
                            {
                                scrollValue = currentScrollProperties.Minimum;
                            }
                        }
                        else
                        {
                            scrollValue = currentScrollProperties.Value + ScrollWithMouseWheelStep;

                            if (scrollValue > currentScrollProperties.Maximum)
                            {
                                scrollValue = currentScrollProperties.Maximum;
                            }
                        }

                        // The clamping above keeps the new value inside Minimum..Maximum, a range
                        // the ScrollProperties.Value setter requires.
                        currentScrollProperties.Value = scrollValue;

                        return true;
                    }
                }
            }
            return false;
        }

        public static bool ScrollControl(System.Windows.Forms.ScrollableControl controlWithScrollbars, System.Windows.Forms.MouseEventArgs mouseWheelEventArgs, bool horizontalScrollbars)
        {
            if (mouseWheelEventArgs == null)
            {
                return false;
            }

            // A positive Delta, from a forward wheel turn, passes scrollDown true, so Value drops
            // toward Minimum. A zero or negative Delta raises it. Only the sign of Delta is used,
            // not its size.
            if (mouseWheelEventArgs.Delta > 0)
            {
                return ScrollControl(controlWithScrollbars, true, horizontalScrollbars);
            }

            return ScrollControl(controlWithScrollbars, false, horizontalScrollbars);
        }


        /// <summary>
        /// Adds toAdd and returns its index, or -1 when the list or the item is null. Without
        /// AllowDuplicates it first looks for an equal item by binary search, using the comparer or
        /// the default order of T, which needs the list sorted in that order, either beforehand or
        /// through SortListBeforeAdding.
        /// </summary>
        public static int AddToList<T>(List<T> list, T toAdd, bool SortListBeforeAdding, bool AllowDuplicates, IComparer<T> comparer = null)
        {
            if (list == null || toAdd == null)
            {
                return -1;
            }

            // When duplicates are allowed, or the list is empty, the item is appended without any
            // search, so its position ignores the sort order.
            if (AllowDuplicates || list.Count < 1)
            {
                list.Add(toAdd);
                return (list.Count - 1);
            }

            if (SortListBeforeAdding)
            {
                if (comparer == null)
                {
                    list.Sort();
                }
                else
                {
                    list.Sort(comparer);
                }
            }

            int res;
            if (comparer == null)
            {
                res = list.BinarySearch(toAdd);
            }
            else
            {
                res = list.BinarySearch(toAdd, comparer);
            }
            // A match returns the index of the existing item and adds nothing. A miss appends the
            // item at the end rather than at the insertion point that BinarySearch reports, and
            // returns Count - 1.
            if (res < 0)
            {
                list.Add(toAdd);
            }
            else
            {
                return res;
            }

            return (list.Count - 1);
        }

        //if list hast to be sorted -> sort before this
        public static int InsertInList<T>(List<T> list, T toAdd, bool SortListBeforeAdding, bool AllowDuplicates, IComparer<T> comparer)
        {
            // Unlike AddToList, this method keeps the list sorted: the comparer is required, and a
            // missing item goes to the insertion point that the search reports. Example: inserting
            // 4 into [1, 3, 5] gets -3 from BinarySearch, and ~(-3) = 2, so the list becomes [1,
            // 3, 4, 5] and 2 is returned.
            if (list == null || toAdd == null || comparer == null)
            {
                return -1;
            }

            // An empty list needs no search, so the item lands at index 0.
            if (list.Count < 1)
            {
                list.Add(toAdd);
                return list.Count - 1;
            }
            
            if (SortListBeforeAdding)
            {
                list.Sort(comparer);
            }

            int res = list.BinarySearch(toAdd, comparer);
            if (res < 0)
            {
                res = ~res;
                list.Insert(res,toAdd);
                return (res);
            }

            // When duplicates are allowed, a found item is inserted right after the matching index
            // and the new index is returned; otherwise nothing is added and the index of the
            // existing equal item comes back. With several equal items, BinarySearch may hit any
            // of them, and inserting after that one still keeps the order. Example: adding 3 to
            // [1, 3, 5] with duplicates gives index 2.
            if (AllowDuplicates)
            {
                res++;
                list.Insert(res, toAdd);

            }
            return res;
        }


        /// <summary>
        /// All Elements from listB which can be found in listA are removed, Then the listA and listB are merged and returned
        /// 
        /// </summary>
        /// <param name="listA"></param>
        /// <param name="listB"></param>
        /// <param name="comparer"></param>
        /// <param name="indexesOfListBElements"> returns a list of indexes of  all listB-elements within the merged list</param>
        /// <returns></returns>
        public static List<T> MergeArrays<T>(List<T> listA, List<T> listB, IComparer<T> comparer, bool sortListABeforeMerge, bool sortListBBeforeMerge,out  List<int> indexesOfListBElements) where T : IComparable<T>, IEquatable<T>
        {
            // Both lists must be sorted by the comparer, here or beforehand, for the two-cursor
            // walk to work; the Sort flags sort the caller's lists in place. The out list stays
            // null when a null argument makes the method return null.
            indexesOfListBElements = null;

            if (listA == null || listB == null || comparer == null )
            {
                return null;
            }

            try
            {

                if (sortListABeforeMerge)
                {
                    listA.Sort(comparer);
                }

                if (sortListBBeforeMerge)
                {
                    listB.Sort(comparer);
                }

                int aLength = listA.Count;
                int bLength = listB.Count; ;
                int max = aLength + bLength;

                indexesOfListBElements = new List<int>(bLength);
                
                List<T> res = new List<T>(max);
                int a = 0;
                int b = 0;

                T valA = default(T);
                T valB = default(T);

                // Each pass takes the smaller head of A or B, so i counts the input elements used
                // and max = aLength + bLength bounds the loop. Whichever list runs out first
                // causes the rest of the other list to be appended, and the loop ends.
                for (int i = 0; i < max; i++)
                {
                    //remaining A 
                    if (a < aLength)
                    {
                        valA = listA[a];
                    }
                    else
                    {
                        //fill up with the remaining B's
                        for (int j = b; j < bLength; j++)
                        {
                            valB = listB[j];
                            if (valB != null)
                            {
                                // res.Count before the Add is the index the tail element from B
                                // will take, so that index is recorded.
                                indexesOfListBElements.Add(res.Count);
                                res.Add(valB);
                            }
                        }
                        break;//end the loop
                    }

                    //remaining B
                    if (b < bLength)
                    {
                        valB = listB[b];
                    }
                    else
                    {
                        //its okay to copy the remaining A's, because they were checked
                        for (int j = a; j < aLength; j++)
                        {
                            valA = listA[j];
                            if (valA != null)
                            {
                                res.Add(valA);
                            }
                        }
                        break;//end the loop
                    }

                    //check the nullpointer for the class string
                    if (valA == null)
                    {
                        // A null entry is skipped by advancing only its own cursor; nothing is
                        // added for it.
                        a++;
                        continue;
                    }
                    if (valB == null)
                    {
                        b++;
                        continue;
                    }

                    // Equal heads keep only A's element and advance both cursors, and i is bumped
                    // once more because two input elements were used in this pass. Only elements
                    // taken from B have their result positions recorded. Example: A = [1, 3] and B
                    // = [2, 3, 4] give [1, 2, 3, 4] with B indexes [1, 3].
                    int compRes = comparer.Compare(valA, valB);

                    //A is less than B
                    if (compRes < 0)
                    {
                        res.Add(valA);
                        a++;
                    }
                    //equal
                    else if (compRes == 0)
                    {
                        res.Add(valA);
                        a++;
                        b++;
                        //skip the duplicate element
                        i++;
                    }
                    //B is less than A
                    else
                    {
                        //B-Index is inserted in the merged List
                        indexesOfListBElements.Add(res.Count);
                        res.Add(valB);
                        b++;
                    }
                }
                
                return res;
            }
            catch (Exception exep)
            {
                // Any exception during sorting or merging is traced and turns into null.
                System.Diagnostics.Trace.WriteLine(exep.ToString());
                return null;
            }
        }

        /// <summary>
        /// Faster version the uses a single iteration over all elements to merge,
        /// if one of the Lists has to be sorted, then its an unnecessary iteration.
        /// 
        /// </summary>
        /// <param name="listA"></param>
        /// <param name="listB"></param>
        /// <param name="sortListA"></param>
        /// <param name="sortListB"></param>
        /// <param name="comparer"></param>
        /// <param name="removeDuplicates"></param>
        /// <returns></returns>
        public static List<T> MergeListsWithSingleIteratonOverAllElements<T>(List<T> listA, List<T> listB, IComparer<T> comparer, bool SortListABeforeMerge, bool SortListBBeforeMerge, bool removeDuplicates)
        {
            // This is the same two-cursor merge as MergeArrays, without the index list, and
            // removeDuplicates decides whether equal heads are both kept. When one list is null,
            // the other list itself is returned, not a copy, sorted in place if its flag is set;
            // when both are null, null comes back.
            if (comparer == null)
            {
                return null;
            }

            try
            {
                if (listA == null)
                {
                    if (listB != null && SortListBBeforeMerge)
                    {
                        listB.Sort(comparer);
                    }

                    return listB;
                }
                else if (listB == null)
                {
                    if (listA != null && SortListABeforeMerge)
                    {
                        listA.Sort(comparer);
                    }
                    return listA;
                }

                if (SortListABeforeMerge)
                {
                    listA.Sort(comparer);
                }

                if (SortListBBeforeMerge)
                {
                    listB.Sort(comparer);
                }

                int aLength = listA.Count;
                int bLength = listB.Count; ;
                int max = aLength + bLength;

                List<T> res = new List<T>(max);
                int a = 0;
                int b = 0;

                int compRes = 0;

                T valA = default(T);
                T valB = default(T);

                for (int i = 0; i < max; i++)
                {
                    //remaining A 
                    if (a < aLength)
                    {
                        valA = listA[a];
                    }
                    else
                    {
                        //fill up with the remaining B's
                        for (int j = b; j < bLength; j++)
                        {
                            valB = listB[j];
                            if (valB != null)
                            {
                                // With removeDuplicates, each leftover B element is searched in
                                // the whole of listA, which needs listA sorted, and is dropped if
                                // listA holds an equal element.
                                if (!removeDuplicates || listA.BinarySearch(valB,comparer) < 0)
                                {
                                    res.Add(valB);
                                }
                            }
                        }
                        break;//end the loop
                    }

                    //remaining B
                    if (b < bLength)
                    {
                        valB = listB[b];
                    }
                    else
                    {
                        //its okay to copy the remaining A's, because they were checked
                        for (int j = a; j < aLength; j++)
                        {
                            valA = listA[j];
                            if (valA != null)
                            {
                                // Leftover A elements are checked against all of listB in the same
                                // way.
                                if (!removeDuplicates || listB.BinarySearch(valA,comparer) <0)
                                {
                                    res.Add(valA);
                                }
                            }
                        }
                        break;//end the loop
                    }

                    //check the nullpointer for the class string
                    if (valA == null)
                    {
                        a++;
                        continue;
                    }
                    if (valB == null)
                    {
                        b++;
                        continue;
                    }

                     // Equal heads add A's element, plus B's element when duplicates are kept, and
                     // advance both cursors and i. Example: A = [1, 2] and B = [2, 3] give [1, 2,
                     // 3] with removeDuplicates and [1, 2, 2, 3] without.
                     compRes = comparer.Compare(valA, valB);

                    //A is less than B
                    if (compRes < 0)
                    {
                        res.Add(valA);
                        a++;
                    }
                    //equal
                    else if (compRes == 0)
                    {
                        //allowDuplicates -> add twice
                        res.Add(valA);
                        if (!removeDuplicates)
                        {
                            res.Add(valB);
                        }
                        a++;
                        b++;
                        //skip the duplicate element
                        i++;
                    }
                    //B is less than A
                    else
                    {                        
                        res.Add(valB);
                        b++;
                    }
                }
                return res;
            }
            catch (Exception exep)
            {
                // Exceptions are traced and reported as null, the same value a missing comparer
                // gives.
                System.Diagnostics.Trace.WriteLine(exep.ToString());
                return null;
            }
        }


        /// <summary>
        /// Empty or null inputs take a shortcut. With nothing in listB, listA itself is returned,
        /// or a new empty list if listA is null; with nothing in listA, listB itself is returned.
        /// In these cases only the returned list is sorted by the flag.
        /// </summary>
        public static List<T> UseMergeListsWithIterateOverTheSmallerList<T>(List<T> listA, List<T> listB, bool SortListBeforeMerge, IComparer<T> comparer, bool removeDuplicates)
        {
            if (comparer == null)
            {
                return null;
            }

            //nothing to do
            if (listB == null || listB.Count < 1)
            {
                if (listA == null)
                {
                    return new List<T>();
                }
                else
                {
                    if (SortListBeforeMerge)
                    {
                        listA.Sort(comparer);
                    }

                    return listA;
                }
            }
            else if (listA == null || listA.Count < 1)
            {
                if (SortListBeforeMerge)
                {
                    listB.Sort(comparer);
                }

                return listB;
            }

            List<T> iterateOverList = null;
            List<T> hadToSortWithComparerList = null;

            // The shorter list is walked and inserted element by element, so fewer searches and
            // inserts are done, and with equal counts listA is walked. The longer list is copied
            // whole and is the only one the flag sorts; the walked list needs no sorting because
            // each of its elements is placed by binary search.
            if (listA.Count <= listB.Count)
            {
                iterateOverList = listA;
                hadToSortWithComparerList = listB;
            }
            else
            {
                iterateOverList = listB;
                hadToSortWithComparerList = listA;
            }
            return MergeListsWithIterateOverFirstList<T>(iterateOverList, hadToSortWithComparerList, SortListBeforeMerge, comparer, removeDuplicates);
        }



        public static List<T> MergeListsWithIterateOverFirstList<T>(List<T> iterateOverList, List<T> hadToSortWithComparerList, bool SortSecondListBeforeMerge, IComparer<T> comparer, bool removeDuplicates)
        {
            // Returns a new list. The inputs are left unchanged, except that the second list is
            // sorted in place when the flag is set. Nulls in the second list are copied as they
            // are, while nulls in the first list are skipped.
            if (comparer == null || iterateOverList == null || hadToSortWithComparerList == null)
            {
                return null;
            }

            int count = iterateOverList.Count;
            
            List<T> res = new List<T>(hadToSortWithComparerList.Count + count);

            if (SortSecondListBeforeMerge)
            {
                hadToSortWithComparerList.Sort(comparer);
            }

            res.AddRange(hadToSortWithComparerList);

            T addElement = default(T);

            for (int i = 0; i < count; i++)
            {
                addElement = iterateOverList[i];

                //add only if its not an null element
                if (addElement != null)
                {
                    // Searching res, which grows as elements are inserted, keeps it sorted and
                    // also lets removeDuplicates drop repeats within the first list. Example:
                    // second [2, 4] and first [3, 4] with removeDuplicates: 3 gets ~1 and goes to
                    // index 1, giving [2, 3, 4], then 4 is found and skipped.
                    int taskInHadToSortList = res.BinarySearch(addElement, comparer);

                    //if found, insert at this index -> duplicates allowed as well as if not found
                    // else -> use removeDuplicates as check
                    if ((taskInHadToSortList < 0 || !removeDuplicates))
                    {
                        // A found index is used as it is, so a kept duplicate goes in front of the
                        // equal element it matched; a miss is complemented to the insertion point.
                        if (taskInHadToSortList < 0)
                        {
                            taskInHadToSortList = ~taskInHadToSortList;
                        }

                        res.Insert(taskInHadToSortList, addElement);
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Merges the non-null array elements into the sorted list in place and returns true on
        /// every path. The list is passed by ref so that a null list can be replaced by a new one.
        /// Array elements already present are not added again, while duplicates already in the list
        /// stay.
        /// </summary>
        public static bool Merge<T>(ref List<T> list, T[] arr, bool SortListBeforeMerge, IComparer<T> comparer = null)
        {
            if ((arr == null || arr.Length < 1))
            {
                // With an empty or null array, a null list becomes a new empty list and nothing is
                // sorted; an existing list is sorted only if the flag asks for it.
                if (list == null)
                {
                    list = new List<T>();
                    return true;
                }
                else if (SortListBeforeMerge)
                {
                    if (comparer == null)
                    {
                        list.Sort();
                    }
                    else
                    {
                        list.Sort(comparer);
                    }
                }
            }
            else
            {
                if (list == null)
                {
                    list = new List<T>();
                }
                // An empty list takes the whole array, including any nulls and repeats, because no
                // search is made on this path.
                if (list.Count <1)
                {
                    list.AddRange(arr);
                    if (SortListBeforeMerge)
                    {

                        if (comparer == null)
                        {
                            list.Sort();
                        }
                        else
                        {
                            list.Sort(comparer);
                        }
                    }

                    return true;
                }

                // Capacity is raised once to the largest size the merge can reach, and TrimExcess
                // at the end gives back the unused part.
                int limitArr = arr.Length;
                //one whole capacity in one new request instead of alot small ones
                list.Capacity = list.Count + limitArr;

                if (SortListBeforeMerge)
                {
                    if (comparer == null)
                    {
                        list.Sort();
                    }
                    else
                    {
                        list.Sort(comparer);
                    }
                }
                T curr = default(T);
                for (int i = 0; i < limitArr; i++)
                {
                    curr = arr[i];
                    // Each non-null element is looked up in the list, which already holds the
                    // elements inserted before it, so repeats inside the array are added only
                    // once. The list must be sorted in the search order, here or by the caller.
                    if (curr != null)
                    {
                        int res;
                        if (comparer == null)
                        {
                            res = list.BinarySearch(curr);
                        }
                        else
                        {
                            res = list.BinarySearch(curr, comparer);
                        }
                        //not found -> complement and insert
                        if (res < 0)
                        {
                            // ~res is the index where the element keeps the list sorted.
                            res = ~res;
                            list.Insert(res, curr);
                        }
                    }
                }
                list.TrimExcess();
            }            
        
            return true;
        }

        /// <summary>
        /// Returns a new sorted list of the distinct non-null elements found in both lists, or null
        /// without a comparer. An empty or null listB gives an empty list at once, before any
        /// sorting.
        /// </summary>
        public static List<T> Intersection<T>(List<T> listA, List<T> listB, bool SortListA, bool SortListB, IComparer<T> comparer) 
        {
            if (comparer == null)
            {
                return null;
            }
            //no intersection possible
            if (listB == null || listB.Count == 0)
            {
                return new List<T>();//return empty list, so intersection - use is possible
            }
            
            // An empty listA also yields an empty list, but listB is still sorted in place when
            // its flag is set.
            if (listA == null || listA.Count < 1)
            {
                if (SortListB)
                {
                    listB.Sort(comparer);
                }
                return new List<T>();
            }

            List<T> a = null;
            List<T> b = null;
            List<T> res = null;

            // The larger list, or listA on ties, is the one that is binary-searched, so only its
            // sort flag is used, and the smaller list is walked in any order. Example: A = [1, 2,
            // 3, 4] and B = [4, 2, 2] walks B: 4 gives [4], 2 is inserted before it to give [2,
            // 4], and the second 2 is already in the result.
            if (listA.Count >= listB.Count)
            {
                if (SortListA)
                {
                    listA.Sort(comparer);
                }

                a = listA;
                b = listB;
            }
            else
            {
                if (SortListB)
                {
                    listB.Sort(comparer);
                }

                a = listB;
                b = listA;
            }
            
            int count = b.Count;
            
            //maximum length init
            res = new List<T>(count);

            T curr = default(T);
            int index = -1;

            for (int i = 0; i < count; i++)
            {
                curr = b[i];
                if (curr == null)
                {
                    continue;
                }

                index = a.BinarySearch(curr, comparer);
                //not found
                if (index < 0)
                {
                    continue;
                }

                // Inserting at the complemented search index keeps res sorted and free of
                // duplicates, so the result order comes from the comparer, not from either input.
                index = res.BinarySearch(curr, comparer);
                //not yet in the result
                if (index < 0)
                {
                    index = ~index;
                    res.Insert(index, curr);
                }
            }

            return res;
        }


        /// <summary>
        /// Removes from listA in place, and returns that same list, one equal element for each
        /// non-null element of listB. listA must be sorted by the comparer for the search to work.
        /// Example: A = [1, 2, 2, 3] minus B = [2] gives [1, 2, 3].
        /// </summary>
        public static List<T> SubstractList<T>(List<T> listA, List<T> listB, bool SortListA, IComparer<T> comparer)
        {
            if (comparer == null)
            {
                return null;
            }
            //nothing to remove
            if (listB == null || listB.Count < 1)
            {
                // When there is nothing to remove, listA itself comes back, sorted if asked, or a
                // new empty list when listA is null.
                if (listA == null)
                {
                    return new List<T>();
                }
                else
                {
                    if (SortListA)
                    {
                        listA.Sort(comparer);
                    }
                    return listA;
                }
            }

            //if a is empty allready
            if (listA == null)
            {
                return new List<T>();
            }
            
            if (SortListA)
            {
                listA.Sort(comparer);
            }

            int count = listB.Count;
            int index = -1;

            T curr = default(T);

            for (int i = 0; i < count; i++)
            {
                curr = listB[i];
                if (curr == null)
                {
                    continue;
                }

                // The search still works on the shrinking listA, because RemoveAt keeps the order
                // of the remaining elements.
                index = listA.BinarySearch(listB[i], comparer);
                if (index >= 0)
                {
                    listA.RemoveAt(index);
                }
            }

            return listA;
        }



        /// <summary>
        /// default(T) is boxed. For reference types and nullable value types it is null, so res is
        /// compared with null; otherwise it is a boxed value whose Equals compares res with the
        /// default, such as 0 or false.
        /// </summary>
        public static bool IsDefaultValue<T>(T res)
        {
            object test = default(T);
            //reference type
            if (test == null)
            {
                return (res == null ? true : false);
            }
            else if (test.GetType().IsValueType)
            {
                if (res == null)
                {
                    return false;
                }
                return res.Equals(test);
            }
            return false;
        }

        /// <summary>
        /// Adds items of the second collection to the first and returns how many were added: -1 for
        /// a null first collection and 0 for a null or empty second one. Without allowDuplicates,
        /// an item is skipped when IEquatable.Equals matches any item already in the first
        /// collection, including items added earlier in this call; the scan is linear for each
        /// item.
        /// </summary>
        public static int CopySecondCollectionIntoFirst<ItemType>(ICollection<ItemType> firstCollection, ICollection<ItemType> secondCollection, bool allowDuplicates, bool cloneItemsFromSecondCollection) where ItemType : IEquatable<ItemType>, ITypedCloneable<ItemType>
        {
            if (firstCollection == null)
            {
                return -1;
            }

            if (secondCollection == null || secondCollection.Count < 1)
            {
                return 0;
            }
            
            int change = 0;
            bool found = false;

            foreach (ItemType second in secondCollection)
            {
                found = false;
                
                if (!allowDuplicates)
                {
                    foreach (ItemType first in firstCollection)
                    {
                        if (second.Equals(first))
                        {
                            found = true;
                            break;
                        } 
                    }
                }
                
                if (!found)
                {
                    // With cloning, the first collection receives what the item's typed Clone
                    // returns instead of the item itself.
                    if (cloneItemsFromSecondCollection)
                    {
                        firstCollection.Add(second.Clone());
                    }
                    else
                    {
                        firstCollection.Add(second);
                    }
                    change++;
                }
            }
            return change;
        }

       

    }
}
