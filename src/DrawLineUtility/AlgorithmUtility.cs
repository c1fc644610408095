/*
 * Lays out a Length by Width region under a MultiSkyProperty transform by cloning prefabs:
 * MainCeilingObj, one CeilList entry, a stretched FillObj for leftover space and, in styled mode,
 * StyleFillObj and StyleEndFillObj seams between pieces. SortMethod clears earlier clones,
 * switches the templates on so copies come out active, picks the pair (swapped when isFirstA is
 * false) and routes through OnlyThingSort or ABCrossSort to the ComputeSort or ComputeABSort
 * layout chosen by SortType. Each layout counts how many pieces fit along x and down negative z,
 * centres them, and passes the margins to FillFourEdge, NewFillEmptyArea or CreateModeByArea. Each
 * container built here ends its name in "(Clone)", and ClearCloneObj relies on that suffix.
 */
using UnityEngine;
using System.Collections.Generic;

namespace DrawLineUtility
{
//======================================================================
    public class AlgorithmUtility : MonoBehaviour
    {
        #region variable
        /// <summary>
        /// Cached component handed out by Instance; filled on the first read and reused afterwards.
        /// </summary>
        private static AlgorithmUtility m_instance;
        public RectShapType rectShap;
        /// <summary>
        /// Small overlap amount. It is subtracted from StyleFillWidth to give the seam thickness
        /// fixSpace, and added to the scale of most stretched fill pieces, so each such piece
        /// reaches half of it past both of its edges.
        /// </summary>
        private float space_off = 0.004f;
        #endregion

        #region function
        /// <summary>
        /// Returns the AlgorithmUtility on the scene object named "Root", adding one when that
        /// object has none, and caches it in m_instance. The null test is repeated inside the lock
        /// on m_syncRoot so two callers that both pass the outer test do not both add a component.
        /// Unity's overloaded == also reports a destroyed component as null, so a destroyed
        /// instance is looked up again on the next read.
        /// </summary>
        public static AlgorithmUtility Instance
        {
            get
            {
                if (m_instance == null)
                {
                    // prevent multi - thread 
                    lock (m_syncRoot)
                    {
                        // check one more time
                        if (m_instance == null)
                        {
                            // GameObject.Find only returns active objects, so an active object
                            // named "Root" must exist when Instance is first read.
                            GameObject rootObj = GameObject.Find("Root");
                            if (rootObj.GetComponent<AlgorithmUtility>())
                            {
                                m_instance = rootObj.GetComponent<AlgorithmUtility>();
                            }
                            else
                            {
                                m_instance = rootObj.AddComponent<AlgorithmUtility>();
                            }
                        }
                    }
                }

                // After the first successful read this is the only step taken; the lock is not
                // entered again while the cached component is alive.
                return m_instance;
            }
        }

        /// <summary>
        /// Rebuilds the whole layout for one MultiSkyProperty. It removes the clones of any earlier
        /// run, then builds only when MainCeilingObj, a complete CeilList and FillObj are all
        /// present. BIndex picks the CeilList entry paired with the main object; isFirstA false
        /// swaps which of the two is passed as main. type chooses between the single-object layouts
        /// (OnlyThing) and the two-object layouts (BlendThing); isStyleFill asks for seams, which
        /// also needs both style templates.
        /// </summary>
        public void SortMethod(MultiSkyProperty multiSky, int AIndex, int BIndex, SortType sortType, FillThingType type, bool isStyleFill = false, bool isFirstA = true)
        {
            if (multiSky == null)
            {
                return;
            }

            // Clearing comes first, before the completeness test below, so a call with missing
            // templates still wipes the previous layout and leaves the region empty.
            ClearCloneObj(multiSky.transform);

            // IsFullCeilList rejects a null or empty list and any entry whose CeilingObj is null,
            // so every entry switched on below is known to exist.
            if (multiSky.MainCeilingObj != null && IsFullCeilList(multiSky.CeilList) && multiSky.FillObj != null)
            {
                // The main object is always taken from MainCeilingObj itself, so the incoming
                // AIndex is overwritten and only BIndex selects from CeilList.
                AIndex = 0;
                // Instantiate copies the active state of its source, so the templates are switched
                // on for the duration of the build and switched off again at the end; the copies
                // stay active while the templates end hidden.
                multiSky.MainCeilingObj.SetActive(true);
                for (int i = 0; i < multiSky.CeilList.Count; i++)
                {
                    multiSky.CeilList[i].CeilingObj.SetActive(true);
                }

                multiSky.FillObj.SetActive(true);
                GameObject aObj = multiSky.MainCeilingObj;
                float aLength = multiSky.MainLength;
                float aWidth = multiSky.MainWidth;
                // BIndex must be a valid index into CeilList; the list indexer throws otherwise,
                // after the templates have already been switched on.
                GameObject bObj = multiSky.CeilList[BIndex].CeilingObj;
                float bLength = multiSky.CeilList[BIndex].CeilLength;
                float bWidth = multiSky.CeilList[BIndex].CeilWidth;

                // Swapping makes the CeilList entry play the main role and MainCeilingObj the
                // second role, with each one's own length and width travelling with it.
                if (!isFirstA)
                {
                    aObj = multiSky.CeilList[BIndex].CeilingObj;
                    aLength = multiSky.CeilList[BIndex].CeilLength;
                    aWidth = multiSky.CeilList[BIndex].CeilWidth;
                    bObj = multiSky.MainCeilingObj;
                    bLength = multiSky.MainLength;
                    bWidth = multiSky.MainWidth;
                }

                // Any FillThingType other than OnlyThing and BlendThing builds nothing, but the
                // templates are still switched off below.
                if (type == FillThingType.OnlyThing)
                {
                    OnlyThingSort(multiSky, aObj, aLength, aWidth, sortType, isStyleFill);
                }
                else if (type == FillThingType.BlendThing)
                {
                    ABCrossSort(multiSky, aObj, aLength, aWidth, bObj, bLength, bWidth, sortType, isStyleFill, isFirstA);

                }

                // Restores the hidden state for every template switched on above, including the
                // CeilList entries that were not used in this run.
                multiSky.MainCeilingObj.SetActive(false);
                for (int i = 0; i < multiSky.CeilList.Count; i++)
                {
                    multiSky.CeilList[i].CeilingObj.SetActive(false);
                }

                multiSky.FillObj.SetActive(false);
            }
        }

        /// <summary>
        /// Routes one SortType to its two-object layout. The styled branch runs only when isStyle
        /// is set and both StyleFillObj and StyleEndFillObj exist; it switches them on so seam
        /// copies come out active, and passes isStyle true so layouts reserve seam gaps. Otherwise
        /// the layouts run with isStyle false. SORT_8 ignores both objects and fills the whole
        /// region.
        /// </summary>
        private void ABCrossSort(MultiSkyProperty multiSky, GameObject mainObj, float mainLength, float mainWidth, GameObject ceilObj, float ceilLength, float ceilWidth, SortType sortType, bool isStyle, bool isFirstA = true)
        {
            if (isStyle && multiSky.StyleFillObj && multiSky.StyleEndFillObj)
            {
                multiSky.StyleFillObj.SetActive(true);
                multiSky.StyleEndFillObj.SetActive(true);
                switch (sortType)
                {
                    case SortType.SORT_1:
                        ComputeABSort1(multiSky, mainObj, mainLength, mainWidth, ceilObj, ceilLength, ceilWidth, isFirstA, true);
                        break;
                    case SortType.SORT_2:
                        ComputeABSort2(multiSky, mainObj, mainLength, mainWidth, ceilObj, ceilLength, ceilWidth, isFirstA, true);
                        break;
                    case SortType.SORT_3:
                        ComputeABSort3(multiSky, mainObj, mainLength, mainWidth, ceilObj, ceilLength, ceilWidth, isFirstA, true);
                        break;
                    case SortType.SORT_4:
                        ComputeABSort4(multiSky, mainObj, mainLength, mainWidth, ceilObj, ceilLength, ceilWidth, isFirstA, true);
                        break;
                    case SortType.SORT_5:
                        ComputeABSort5(multiSky, mainObj, mainLength, mainWidth, ceilObj, ceilLength, ceilWidth, isFirstA, true);
                        break;
                    case SortType.SORT_6:
                        ComputeABSort6(multiSky, mainObj, mainLength, mainWidth, ceilObj, ceilLength, ceilWidth, isFirstA, true);
                        break;
                    case SortType.SORT_7:
                        ComputeABSort7(multiSky, mainObj, mainLength, mainWidth, ceilObj, ceilLength, ceilWidth, isFirstA, true);
                        break;
                    case SortType.SORT_8:
                        ComputeSort8(multiSky, true);
                        break;
                    case SortType.SORT_9:
                        ComputeABSort9(multiSky, mainObj, mainLength, mainWidth, ceilObj, ceilLength, ceilWidth, isFirstA, true);
                        break;
                    case SortType.SORT_10:
                        ComputeABSort10(multiSky, mainObj, mainLength, mainWidth, ceilObj, ceilLength, ceilWidth, isFirstA, true);
                        break;
                }
                // Both style templates are switched off again once the chosen layout has finished.
                multiSky.StyleFillObj.SetActive(false);
                multiSky.StyleEndFillObj.SetActive(false);
            }
            else
            {
                // Unstyled path: layouts get isStyle false, so fixSpace is 0 and pieces butt
                // against each other.
                switch (sortType)
                {
                    case SortType.SORT_1:
                        ComputeABSort1(multiSky, mainObj, mainLength, mainWidth, ceilObj, ceilLength, ceilWidth, isFirstA);
                        break;
                    case SortType.SORT_2:
                        ComputeABSort2(multiSky, mainObj, mainLength, mainWidth, ceilObj, ceilLength, ceilWidth, isFirstA);
                        break;
                    case SortType.SORT_3:
                        ComputeABSort3(multiSky, mainObj, mainLength, mainWidth, ceilObj, ceilLength, ceilWidth, isFirstA);
                        break;
                    case SortType.SORT_4:
                        ComputeABSort4(multiSky, mainObj, mainLength, mainWidth, ceilObj, ceilLength, ceilWidth, isFirstA);
                        break;
                    case SortType.SORT_5:
                        ComputeABSort5(multiSky, mainObj, mainLength, mainWidth, ceilObj, ceilLength, ceilWidth, isFirstA);
                        break;
                    case SortType.SORT_6:
                        ComputeABSort6(multiSky, mainObj, mainLength, mainWidth, ceilObj, ceilLength, ceilWidth, isFirstA);
                        break;
                    case SortType.SORT_7:
                        ComputeABSort7(multiSky, mainObj, mainLength, mainWidth, ceilObj, ceilLength, ceilWidth, isFirstA);
                        break;
                    case SortType.SORT_8:
                        ComputeSort8(multiSky, false);
                        break;
                    case SortType.SORT_9:
                        ComputeABSort9(multiSky, mainObj, mainLength, mainWidth, ceilObj, ceilLength, ceilWidth, isFirstA);
                        break;
                    case SortType.SORT_10:
                        ComputeABSort10(multiSky, mainObj, mainLength, mainWidth, ceilObj, ceilLength, ceilWidth, isFirstA);
                        break;
                }
                // Null tests are needed here because this branch is also taken when one or both
                // style templates are missing.
                if (multiSky.StyleFillObj != null)
                {
                    multiSky.StyleFillObj.SetActive(false);
                }
                if (multiSky.StyleEndFillObj != null)
                {
                    multiSky.StyleEndFillObj.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Single-object counterpart of ABCrossSort with the same style rules: only mainObj is
        /// tiled and margins become plain or styled fill. Only SORT_1 to SORT_8 are handled, so
        /// SORT_9 and SORT_10 build nothing in this mode, and the style templates still end
        /// switched off.
        /// </summary>
        private void OnlyThingSort(MultiSkyProperty multiSky, GameObject mainObj, float mainLength, float mainWidth, SortType sortType, bool isStyle)
        {
            if (isStyle && multiSky.StyleFillObj && multiSky.StyleEndFillObj)
            {
                multiSky.StyleFillObj.SetActive(true);
                multiSky.StyleEndFillObj.SetActive(true);
                switch (sortType)
                {
                    case SortType.SORT_1:
                        ComputeSort1(multiSky, mainObj, mainLength, mainWidth, true);
                        break;
                    case SortType.SORT_2:
                        ComputeSort2(multiSky, mainObj, mainLength, mainWidth, true);
                        break;
                    case SortType.SORT_3:
                        ComputeSort3(multiSky, mainObj, mainLength, mainWidth, true);
                        break;
                    case SortType.SORT_4:
                        ComputeSort4(multiSky, mainObj, mainLength, mainWidth, true);
                        break;
                    case SortType.SORT_5:
                        ComputeSort5(multiSky, mainObj, mainLength, mainWidth, true);
                        break;
                    case SortType.SORT_6:
                        ComputeSort6(multiSky, mainObj, mainLength, mainWidth, true);
                        break;
                    case SortType.SORT_7:
                        ComputeSort7(multiSky, mainObj, mainLength, mainWidth, true);
                        break;
                    case SortType.SORT_8:
                        ComputeSort8(multiSky, true);
                        break;
                }
                multiSky.StyleFillObj.SetActive(false);
                multiSky.StyleEndFillObj.SetActive(false);
            }
            else
            {
                switch (sortType)
                {
                    case SortType.SORT_1:
                        ComputeSort1(multiSky, mainObj, mainLength, mainWidth);
                        break;
                    case SortType.SORT_2:
                        ComputeSort2(multiSky, mainObj, mainLength, mainWidth);
                        break;
                    case SortType.SORT_3:
                        ComputeSort3(multiSky, mainObj, mainLength, mainWidth);
                        break;
                    case SortType.SORT_4:
                        ComputeSort4(multiSky, mainObj, mainLength, mainWidth);
                        break;
                    case SortType.SORT_5:
                        ComputeSort5(multiSky, mainObj, mainLength, mainWidth);
                        break;
                    case SortType.SORT_6:
                        ComputeSort6(multiSky, mainObj, mainLength, mainWidth);
                        break;
                    case SortType.SORT_7:
                        ComputeSort7(multiSky, mainObj, mainLength, mainWidth);
                        break;
                    case SortType.SORT_8:
                        ComputeSort8(multiSky, false);
                        break;
                }
                if (multiSky.StyleFillObj != null)
                {
                    multiSky.StyleFillObj.SetActive(false);
                }
                if (multiSky.StyleEndFillObj != null)
                {
                    multiSky.StyleEndFillObj.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Places one mainObj copy at the centre of the region and surrounds it with ceilObj tiles:
        /// left and right strips over the full Width, then top and bottom strips spanning only the
        /// length between them, each built by CreateModeByArea. Example: Length 4, Width 3, main 2
        /// by 1 give computX 1 and computY 1; strips are 1 by 3 at x 0 and x 3, and 2 by 1 at (1,
        /// 0) and (1, -2). isStyle only reaches the fallback.
        /// </summary>
        private void ComputeABSort1(MultiSkyProperty multiSky,
                                            GameObject mainObj,
                                            float mainLength,
                                            float mainWidth,
                                            GameObject ceilObj,
                                            float ceilLength,
                                            float ceilWidth,
                                            bool isFirstA,
                                            bool isStyle = false)
        {
            // space x is sum up with 2 side space length , y is only left side space length
            float surLength = multiSky.Length;
            float surWidth = multiSky.Width;
            // Half the spare length and half the spare width; both must be positive, so the main
            // piece must be strictly smaller than the region on both axes.
            float computX = (surLength - mainLength) * 0.5f;
            float computY = (surWidth - mainWidth) * 0.5f;
            if (computX > 0 && computY > 0)
            {
                // Copies of mainObj are placed by their centre, while containers from
                // CreateModeByArea and NewFillEmptyArea are placed by their top-left corner, with
                // the region running along +x and -z from its origin.
                Vector3 mainPos = multiSky.transform.localPosition;
                mainPos.x += surLength * 0.5f;
                mainPos.z -= surWidth * 0.5f;

                GameObject mainThing = Instantiate(mainObj, multiSky.transform);
                mainThing.transform.localPosition = mainPos;

                // left and right
                GameObject leftCeil = CreateModeByArea(computX, surWidth, ceilObj, ceilLength, ceilWidth, multiSky.FillObj);
                // CreateModeByArea returns null when ceilObj or FillObj is missing or a ceilObj
                // dimension is not positive, so each strip is optional.
                if (leftCeil)
                {
                    leftCeil.transform.SetParent(multiSky.transform);
                    leftCeil.transform.localPosition = Vector3.zero;
                }

                GameObject rightCeil = CreateModeByArea(computX, surWidth, ceilObj, ceilLength, ceilWidth, multiSky.FillObj);
                if (rightCeil)
                {
                    rightCeil.transform.SetParent(multiSky.transform);
                    // The right strip's left edge sits computX before the far end of the region.
                    rightCeil.transform.localPosition = new Vector3(surLength - computX, 0.0f, 0.0f);
                }


                // up and down						
                GameObject upCeil = CreateModeByArea(surLength - computX * 2, computY, ceilObj, ceilLength, ceilWidth, multiSky.FillObj);
                if (upCeil)
                {
                    upCeil.transform.SetParent(multiSky.transform);
                    upCeil.transform.localPosition = new Vector3(computX, 0.0f, 0.0f);
                }

                GameObject downCeil = CreateModeByArea(surLength - computX * 2, computY, ceilObj, ceilLength, ceilWidth, multiSky.FillObj);
                if (downCeil)
                {
                    downCeil.transform.SetParent(multiSky.transform);
                    // The bottom strip's top edge sits computY above the region's far edge, at z =
                    // -(Width - computY).
                    downCeil.transform.localPosition = new Vector3(computX, 0.0f, -(surWidth - computY));
                }
            }
            else
            {
                // Without room for the centred piece the whole Length by Width area goes to
                // NewFillEmptyArea as one left-direction area.
                computX = surLength;
                computY = surWidth;
                GameObject upCeil = NewFillEmptyArea(computX, computY, multiSky, 0, isStyle);
                if (upCeil)
                {
                    upCeil.transform.SetParent(multiSky.transform);
                    upCeil.transform.localPosition = Vector3.zero;
                }
            }
        }

        /// <summary>
        /// Tiles a grid of equal cells, each as long as the longer object and as wide as the wider
        /// one, alternating mainObj and ceilObj by cell index; each kind is tiled inside its cell
        /// by CreateModeByArea. In styled mode cells are separated by a fixSpace gap holding
        /// horizontal seams, vertical seams and corner pieces. Leftover margins go to FillFourEdge;
        /// when one cell plus gap cannot fit with a margin on both sides, the whole region becomes
        /// one fill area.
        /// </summary>
        private void ComputeABSort2(MultiSkyProperty multiSky,
                                            GameObject mainObj,
                                            float mainLength,
                                            float mainWidth,
                                            GameObject ceilObj,
                                            float ceilLength,
                                            float ceilWidth,
                                            bool isFirstA,
                                            bool isStyle = false)
        {
            // space x is sum up with 2 side space length , y is only left side space length
            float surLength = multiSky.Length;
            float surWidth = multiSky.Width;
            // Seam thickness: StyleFillWidth less space_off in styled mode, otherwise 0 so cells
            // touch.
            float fixSpace = isStyle ? multiSky.StyleFillWidth - space_off : 0.0f;
            bool isSpace = true;
            // Both kinds share one cell size so the grid stays regular; the smaller object fills
            // its cell with repeated tiles and fill margins.
            float mLength = mainLength > ceilLength ? mainLength : ceilLength;
            float mWidth = mainWidth > ceilWidth ? mainWidth : ceilWidth;
            float tmpLength = mLength + fixSpace;
            float tmpWidth = mWidth + fixSpace;
            float computX = (surLength - tmpLength) * 0.5f;
            float computY = (surWidth - tmpWidth) * 0.5f;

            if (computX > 0.0f && computY > 0.0f)
            {
                // yCnt counts cells along the length (x) and xCnt rows down the width (z). One
                // fixSpace is added back because the last cell needs no trailing gap. Example:
                // Length 10, cell 3, fixSpace 0.5 give step 3.5, yCnt 2 and computX (10 - 7 + 0.5)
                // / 2 = 1.75, and 1.75 + 3 + 0.5 + 3 + 1.75 = 10.
                int yCnt = (int)(surLength / tmpLength);
                int xCnt = (int)(surWidth / tmpWidth);
                computX = (surLength - tmpLength * yCnt + fixSpace) * 0.5f;
                computY = (surWidth - tmpWidth * xCnt + fixSpace) * 0.5f;

                int idxNum = 0;
                // Cells are corner-anchored containers, so x starts at the margin itself rather
                // than margin plus half a cell, and only z is offset by the top margin.
                Vector3 tmpPos = multiSky.transform.localPosition;
                tmpPos.z -= computY;

                for (int i = 0; i < xCnt; i++)
                {
                    tmpPos.x = computX;
                    for (int j = 0; j < yCnt; j++)
                    {
                        // The kind alternates along the flat index i * yCnt + j, so a row starts
                        // with the same kind as the row above when yCnt is even and with the other
                        // kind when it is odd. Example: yCnt 3 gives index 3, a ceilObj cell, at
                        // the start of row 1.
                        idxNum = i * yCnt + j;
                        if (idxNum % 2 == 0)
                        {
                            GameObject leftObj = CreateModeByArea(mLength, mWidth, mainObj, mainLength, mainWidth, multiSky.FillObj);
                            if (leftObj != null)
                            {
                                leftObj.transform.SetParent(multiSky.transform);
                                leftObj.transform.localPosition = tmpPos;
                            }

                        }
                        else
                        {
                            GameObject rightObj = CreateModeByArea(mLength, mWidth, ceilObj, ceilLength, ceilWidth, multiSky.FillObj);

                            if (rightObj != null)
                            {
                                rightObj.transform.SetParent(multiSky.transform);
                                rightObj.transform.localPosition = tmpPos;
                            }
                        }

                        // Seams go only between cells: a horizontal one below each cell except in
                        // the last row, a vertical one right of each cell except in the last
                        // column, and a StyleEndFillObj corner where both meet.
                        if (isStyle)
                        {
                            if (i < xCnt - 1)
                            {
                                Transform downFill = SplicingStyleTemplate(multiSky.StyleFillObj, multiSky.StyleEndFillObj, multiSky.FillObj, mLength, fixSpace);
                                if (downFill)
                                {
                                    downFill.transform.SetParent(multiSky.transform);
                                    // Centred half a cell along x and half a gap below the cell's
                                    // bottom edge, which is the middle of the gap row.
                                    downFill.transform.localPosition = tmpPos + new Vector3(mLength * 0.5f, 0.0f, -(mWidth + fixSpace * 0.5f));
                                }
                                if (j < yCnt - 1)
                                {
                                    GameObject rightCornerObj = Instantiate<GameObject>(multiSky.StyleEndFillObj);
                                    rightCornerObj.transform.SetParent(multiSky.transform);
                                    // The corner piece sits in the middle of the gap intersection
                                    // to the lower right of the cell.
                                    rightCornerObj.transform.localPosition = tmpPos + new Vector3(mLength + fixSpace * 0.5f, 0.0f, -(mWidth + fixSpace * 0.5f));
                                }
                            }
                            if (j < yCnt - 1)
                            {
                                Transform rightFill = SplicingStyleTemplate(multiSky.StyleFillObj, multiSky.StyleEndFillObj, multiSky.FillObj, mWidth, fixSpace);
                                if (rightFill)
                                {
                                    rightFill.transform.SetParent(multiSky.transform);
                                    // Seams are built along local x, so the vertical ones are
                                    // turned 90 degrees about y before being placed in the middle
                                    // of the gap column.
                                    rightFill.transform.localRotation = Quaternion.Euler(0, 90, 0);
                                    rightFill.transform.localPosition = tmpPos + new Vector3(mLength + fixSpace * 0.5f, 0.0f, -(mWidth * 0.5f));
                                }
                            }
                        }
                        tmpPos.x += tmpLength;
                    }
                    tmpPos.z -= tmpWidth;
                }
            }
            else
            {
                isSpace = false;
                computX = surLength;
                computY = surWidth;
            }

            // isSpace stays true only on the tiling path, where computX and computY are the
            // margins that become the thickness of the four edge strips.
            if (isSpace)
            {
                FillFourEdge(computX, computY, multiSky, isStyle);
            }
            else
            {
                GameObject upCeil = NewFillEmptyArea(computX, computY, multiSky, 0, isStyle);
                if (upCeil)
                {
                    upCeil.transform.SetParent(multiSky.transform);
                    upCeil.transform.localPosition = Vector3.zero;
                }
            }
        }

        /// <summary>
        /// Stacks mainObj copies in one centred column with seams between them in styled mode,
        /// fills the side bands left and right of the column with ceilObj tiles over the full
        /// Width, and fills the short strips above and below the column with NewFillEmptyArea. When
        /// a piece plus one gap cannot fit with margins, a single centred copy with FillFourEdge
        /// margins is tried; failing that, the whole region is filled.
        /// </summary>
        private void ComputeABSort3(MultiSkyProperty multiSky,
                                            GameObject mainObj,
                                            float mainLength,
                                            float mainWidth,
                                            GameObject ceilObj,
                                            float ceilLength,
                                            float ceilWidth,
                                            bool isFirstA,
                                            bool isStyle = false)
        {
            // space x is sum up with 2 side space length , y is only left side space length
            float surLength = multiSky.Length;
            float surWidth = multiSky.Width;
            float fixSpace = isStyle ? multiSky.StyleFillWidth - space_off : 0.0f;
            float mLength = mainLength;
            float mWidth = mainWidth + fixSpace;

            float computX = (surLength - mLength) * 0.5f;
            float computY = (surWidth - mWidth) * 0.5f;

            if (computX > 0 && computY > 0)
            {
                // yCnt is how many pieces with their gap fit down the Width; one fixSpace is added
                // back since the last piece needs no gap. Example: Width 5, mainWidth 1, fixSpace
                // 0.2 give step 1.2, yCnt 4 and computY (5 - 4.8 + 0.2) / 2 = 0.2, so 0.2 + 4 + 3
                // * 0.2 + 0.2 = 5.
                int yCnt = (int)(surWidth / mWidth);
                computX = (surLength - mLength) * 0.5f;
                computY = (surWidth - yCnt * mWidth + fixSpace) * 0.5f;

                Vector3 tmpPos = multiSky.transform.localPosition;
                // Centre of the topmost piece: half a piece past both the left margin and the top
                // margin.
                tmpPos.x = mainLength * 0.5f + computX;
                tmpPos.z -= mainWidth * 0.5f + computY;

                for (int i = 0; i < yCnt; i++)
                {
                    GameObject newMainObj = Instantiate(mainObj, multiSky.transform);
                    newMainObj.transform.localPosition = tmpPos;
                    if (isStyle && i < yCnt - 1)
                    {
                        Transform fillObj = SplicingStyleTemplate(multiSky.StyleFillObj, multiSky.StyleEndFillObj, multiSky.FillObj, mainLength, fixSpace);
                        if (fillObj)
                        {
                            fillObj.transform.SetParent(multiSky.transform);
                            // Half a step below the piece's centre is the middle of the gap under
                            // it, where the seam is centred.
                            fillObj.transform.localPosition = tmpPos + new Vector3(0.0f, 0.0f, -(mainWidth + fixSpace) * 0.5f);
                        }
                    }
                    tmpPos.z -= mWidth;
                }

                // These side bands take the full Width, so the strips above and below the column
                // only need to cover mainLength.
                GameObject leftThing = CreateModeByArea(computX, surWidth, ceilObj, ceilLength, ceilWidth, multiSky.FillObj);
                if (leftThing)
                {
                    leftThing.transform.SetParent(multiSky.transform);
                    leftThing.transform.localPosition = Vector3.zero;
                }
                GameObject rightThing = CreateModeByArea(computX, surWidth, ceilObj, ceilLength, ceilWidth, multiSky.FillObj);
                if (rightThing)
                {
                    rightThing.transform.SetParent(multiSky.transform);
                    rightThing.transform.localPosition = new Vector3(multiSky.Length - computX, 0.0f, 0.0f);
                }

                // dir 2 and 3 stack any style stripes along z; the top strip touches the region's
                // top edge and the bottom one sits computY above the far edge.
                GameObject upCeil = NewFillEmptyArea(mainLength, computY, multiSky, 2, isStyle);
                if (upCeil)
                {
                    upCeil.transform.SetParent(multiSky.transform);
                    upCeil.transform.localPosition = new Vector3(computX, 0.0f, 0.0f);
                }

                GameObject downCeil = NewFillEmptyArea(mainLength, computY, multiSky, 3, isStyle);
                if (downCeil)
                {
                    downCeil.transform.SetParent(multiSky.transform);
                    downCeil.transform.localPosition = new Vector3(computX, 0.0f, -(surWidth - computY));
                }
            }
            else if (surLength > mainLength && surWidth > mainWidth)
            {
                computX = (surLength - mainLength) * 0.5f;
                computY = (surWidth - mainWidth) * 0.5f;
                Vector3 mainPos = multiSky.transform.localPosition;
                mainPos.z -= surWidth * 0.5f;
                mainPos.x += surLength * 0.5f;
                GameObject mainThing = Instantiate(mainObj);
                mainThing.transform.SetParent(multiSky.transform);
                mainThing.transform.localPosition = mainPos;

                FillFourEdge(computX, computY, multiSky, isStyle);
            }
            else
            {
                computX = surLength;
                computY = surWidth;
                GameObject upCeil = NewFillEmptyArea(computX, computY, multiSky, 0, isStyle);
                if (upCeil)
                {
                    upCeil.transform.SetParent(multiSky.transform);
                    upCeil.transform.localPosition = Vector3.zero;
                }
            }
        }

        /// <summary>
        /// Lays mainObj copies in one centred row along x with vertical seams between them in
        /// styled mode, fills the bands above and below the row with ceilObj tiles over the full
        /// Length, and fills the short pieces left and right of the row with NewFillEmptyArea.
        /// Fallbacks match ComputeABSort3: one centred copy with FillFourEdge, else the whole
        /// region as fill.
        /// </summary>
        private void ComputeABSort4(MultiSkyProperty multiSky,
                                            GameObject mainObj,
                                            float mainLength,
                                            float mainWidth,
                                            GameObject ceilObj,
                                            float ceilLength,
                                            float ceilWidth,
                                            bool isFirstA,
                                            bool isStyle = false)
        {
            // space x is sum up with 2 side space length , y is only left side space length
            float surLength = multiSky.Length;
            float surWidth = multiSky.Width;

            float fixSpace = isStyle ? multiSky.StyleFillWidth - space_off : 0.0f;
            float mLength = mainLength + fixSpace;
            float mWidth = mainWidth;

            float computX = (surLength - mLength) * 0.5f;
            float computY = (surWidth - mWidth) * 0.5f;

            if (computX > 0 && computY > 0)
            {
                // yCnt counts pieces along the length. Example: Length 9, mainLength 2, fixSpace
                // 0.5 give step 2.5, yCnt 3 and computX (9 - 7.5 + 0.5) / 2 = 1, so 1 + 2 + 0.5 +
                // 2 + 0.5 + 2 + 1 = 9.
                int yCnt = (int)(surLength / mLength);
                computX = (surLength - yCnt * mLength + fixSpace) * 0.5f;
                computY = (surWidth - mainWidth) * 0.5f;

                Vector3 tmpPos = multiSky.transform.localPosition;
                tmpPos.x += mainLength * 0.5f + computX;
                tmpPos.z -= mainWidth * 0.5f + computY;

                for (int i = 0; i < yCnt; i++)
                {
                    GameObject newMainObj = Instantiate(mainObj, multiSky.transform);
                    newMainObj.transform.localPosition = tmpPos;

                    if (isStyle && i < yCnt - 1)
                    {
                        Transform fillObj = SplicingStyleTemplate(multiSky.StyleFillObj, multiSky.StyleEndFillObj, multiSky.FillObj, mainWidth, fixSpace);
                        if (fillObj)
                        {
                            fillObj.transform.SetParent(multiSky.transform);
                            // The seam is turned to run along z and centred half a step right of
                            // the piece, in the middle of the gap.
                            fillObj.transform.localRotation = Quaternion.Euler(0, 90, 0);
                            fillObj.transform.localPosition = tmpPos + new Vector3((mainLength + fixSpace) * 0.5f, 0.0f, 0.0f);
                        }
                    }

                    tmpPos.x += mLength;
                }

                // Top and bottom bands take the full Length, so the side pieces only cover the
                // row's own height mainWidth, offset down by computY.
                GameObject upThing = CreateModeByArea(surLength, computY, ceilObj, ceilLength, ceilWidth, multiSky.FillObj);
                if (upThing)
                {
                    upThing.transform.SetParent(multiSky.transform);
                    upThing.transform.localPosition = Vector3.zero;
                }
                GameObject downCeil = CreateModeByArea(surLength, computY, ceilObj, ceilLength, ceilWidth, multiSky.FillObj);
                if (downCeil)
                {
                    downCeil.transform.SetParent(multiSky.transform);
                    downCeil.transform.localPosition = new Vector3(0.0f, 0.0f, -(surWidth - computY));
                }

                GameObject leftThing = NewFillEmptyArea(computX, mainWidth, multiSky, 0, isStyle);
                if (leftThing)
                {
                    leftThing.transform.SetParent(multiSky.transform);
                    leftThing.transform.localPosition = new Vector3(0.0f, 0.0f, -computY);
                }
                GameObject rightThing = NewFillEmptyArea(computX, mainWidth, multiSky, 0, isStyle);
                if (rightThing)
                {
                    rightThing.transform.SetParent(multiSky.transform);
                    rightThing.transform.localPosition = new Vector3(surLength - computX, 0.0f, -computY);
                }
            }
            else if (surLength > mainLength && surWidth > mainWidth)
            {
                computX = (surLength - mainLength) * 0.5f;
                computY = (surWidth - mainWidth) * 0.5f;
                Vector3 mainPos = multiSky.transform.localPosition;
                mainPos.z -= surWidth * 0.5f;
                mainPos.x += surLength * 0.5f;
                GameObject mainThing = Instantiate(mainObj);
                mainThing.transform.SetParent(multiSky.transform);
                mainThing.transform.localPosition = mainPos;

                FillFourEdge(computX, computY, multiSky, isStyle);
            }
            else
            {
                computX = surLength;
                computY = surWidth;
                GameObject upCeil = NewFillEmptyArea(computX, computY, multiSky, 0, isStyle);
                if (upCeil)
                {
                    upCeil.transform.SetParent(multiSky.transform);
                    upCeil.transform.localPosition = Vector3.zero;
                }
            }
        }

        /// <summary>
        /// Places mainObj copies on the outer ring of a grid and fills the inside with one area of
        /// ceilObj tiles. Cells, gaps and margins are computed as in the grid layouts, but only
        /// ring cells get a copy, and seams only join ring neighbours. When the grid does not fit,
        /// one centred copy is tried, and failing that the whole region becomes fill; FillFourEdge
        /// handles margins in both fitting cases.
        /// </summary>
        private void ComputeABSort5(MultiSkyProperty multiSky,
                                            GameObject mainObj,
                                            float mainLength,
                                            float mainWidth,
                                            GameObject ceilObj,
                                            float ceilLength,
                                            float ceilWidth,
                                            bool isFirstA,
                                            bool isStyle = false)
        {
            // space x is sum up with 2 side space length , y is only left side space length
            float surLength = multiSky.Length;
            float surWidth = multiSky.Width;
            float fixSpace = isStyle ? multiSky.StyleFillWidth - space_off : 0.0f;
            bool isSpace = true;
            float mLength = mainLength + fixSpace;
            float mWidth = mainWidth + fixSpace;
            float computX = (surLength - mLength) * 0.5f;
            float computY = (surWidth - mWidth) * 0.5f;

            if (computX > 0 && computY > 0)
            {
                // yCnt counts cells along x and xCnt rows along z, each with the same add-back of
                // one fixSpace in the margins as the full grid.
                int yCnt = (int)(surLength / mLength);
                int xCnt = (int)(surWidth / mWidth);
                computX = (surLength - mLength * yCnt + fixSpace) * 0.5f;
                computY = (surWidth - mWidth * xCnt + fixSpace) * 0.5f;

                Vector3 mainPos = multiSky.transform.localPosition;
                mainPos.z -= mainWidth * 0.5f + computY;

                for (int i = 0; i < xCnt; i++)
                {
                    mainPos.x = mainLength * 0.5f + computX;
                    for (int j = 0; j < yCnt; j++)
                    {
                        // A cell is on the ring when it is in the first row or column, or in the
                        // last row or column; the last row or column only counts when there are
                        // more than two, so with exactly two the far side stays open. Example:
                        // xCnt 3, yCnt 2 place (0,0), (0,1), (1,0), (2,0) and (2,1), leaving (1,1)
                        // open.
                        if (i == 0 || j == 0 || (xCnt > 2 && i == xCnt - 1) || (yCnt > 2 && j == yCnt - 1))
                        {
                            GameObject newMainObj = Instantiate(mainObj, multiSky.transform);
                            newMainObj.transform.localPosition = mainPos;

                            if (isStyle)
                            {
                                // Horizontal seams go below ring pieces in the first or last
                                // column except in the last row; vertical seams go right of ring
                                // pieces in the first or last row except in the last column.
                                if (j == 0 || (j == yCnt - 1 && yCnt > 2))
                                {
                                    if (i < xCnt - 1)
                                    {
                                        Transform downFill = SplicingStyleTemplate(multiSky.StyleFillObj, multiSky.StyleEndFillObj, multiSky.FillObj, mainLength, fixSpace);
                                        if (downFill)
                                        {
                                            downFill.transform.SetParent(multiSky.transform);
                                            downFill.transform.localPosition = mainPos + new Vector3(0.0f, 0.0f, -(mainWidth + fixSpace) * 0.5f);
                                        }
                                    }
                                }
                                if (i == 0 || (i == xCnt - 1 && xCnt > 2))
                                {
                                    if (j < yCnt - 1)
                                    {
                                        Transform rightFill = SplicingStyleTemplate(multiSky.StyleFillObj, multiSky.StyleEndFillObj, multiSky.FillObj, mainWidth, fixSpace);
                                        if (rightFill)
                                        {
                                            rightFill.transform.SetParent(multiSky.transform);
                                            rightFill.transform.localRotation = Quaternion.Euler(0, 90, 0);
                                            rightFill.transform.localPosition = mainPos + new Vector3((mainLength + fixSpace) * 0.5f, 0.0f, 0.0f);
                                        }
                                    }
                                }
                            }
                        }
                        mainPos.x += mLength;
                    }
                    mainPos.z -= mWidth;
                }

                // The interior exists only when both counts are at least 2. wNum and hNum count
                // the ring columns and rows bordering it: one when a count is exactly 2, otherwise
                // two. Example with no seams: Length 10, Width 8, main 2 by 2 give yCnt 5, xCnt 4,
                // zero margins and an interior 6 by 4 at (2, -2).
                if ((yCnt >= 2 && xCnt > 1) || (xCnt >= 2 && yCnt > 1))
                {
                    int wNum = yCnt == 2 ? 1 : 2;
                    int hNum = xCnt == 2 ? 1 : 2;
                    float templateLength = surLength - computX * 2 - wNum * mainLength;
                    float templateWidth = surWidth - computY * 2 - hNum * mainWidth;
                    GameObject templateObj = CreateModeByArea(templateLength, templateWidth, ceilObj, ceilLength, ceilWidth, multiSky.FillObj);
                    mainPos = multiSky.transform.localPosition;
                    mainPos.x += mainLength + computX;
                    mainPos.z -= mainWidth + computY;
                    if (templateObj)
                    {
                        templateObj.transform.SetParent(multiSky.transform);
                        templateObj.transform.localPosition = mainPos;
                    }
                }
            }
            else if (surLength > mainLength && surWidth > mainWidth)
            {
                computX = (surLength - mainLength) * 0.5f;
                computY = (surWidth - mainWidth) * 0.5f;

                Vector3 mainPos = multiSky.transform.localPosition;
                mainPos.x = mainLength * 0.5f + computX;
                mainPos.z -= mainWidth * 0.5f + computY;

                GameObject newMainObj = Instantiate(mainObj, multiSky.transform);
                newMainObj.transform.localPosition = mainPos;
            }
            else
            {
                isSpace = false;
                computX = surLength;
                computY = surWidth;
            }

            // FillFourEdge receives the grid or single-piece margins; the ring layout itself
            // leaves the outer margins empty until then.
            if (isSpace)
            {
                FillFourEdge(computX, computY, multiSky, isStyle);
            }
            else
            {
                GameObject upThing = NewFillEmptyArea(computX, computY, multiSky, 0, isStyle);
                if (upThing)
                {
                    upThing.transform.SetParent(multiSky.transform);
                    upThing.transform.localPosition = Vector3.zero;
                }
            }
        }

        /// <summary>
        /// Places two columns of mainObj copies flush with the left and right edges, fills the band
        /// between them with ceilObj tiles, and fills strips above and below over the full Length.
        /// Seams separate pieces within each column in styled mode. When two columns do not fit
        /// side by side, one centred column with FillFourEdge margins is used, and failing that the
        /// whole region becomes fill.
        /// </summary>
        private void ComputeABSort6(MultiSkyProperty multiSky,
                                            GameObject mainObj,
                                            float mainLength,
                                            float mainWidth,
                                            GameObject ceilObj,
                                            float ceilLength,
                                            float ceilWidth,
                                            bool isFirstA,
                                            bool isStyle = false)
        {
            // space x is sum up with 2 side space length , y is only left side space length
            float surLength = multiSky.Length;
            float surWidth = multiSky.Width;
            float fixSpace = isStyle ? multiSky.StyleFillWidth - space_off : 0.0f;
            float mLength = mainLength;
            float mWidth = mainWidth + fixSpace;

            float computX = (surLength - mLength) * 0.5f;
            float computY = (surWidth - mWidth) * 0.5f;

            if (surLength > mLength * 2 && surWidth > mWidth)
            {
                // computX is here the whole gap between the two columns, not a half margin.
                // Example: Length 10, mainLength 2 give a gap of 6 and a right column centred at 1
                // + 2 + 6 = 9.
                computX = surLength - mLength * 2;
                int yCnt = (int)(surWidth / mWidth);
                computY = (surWidth - yCnt * mWidth + fixSpace) * 0.5f;

                Vector3 mainPos = multiSky.transform.localPosition;
                mainPos.x = mainLength * 0.5f;
                mainPos.z -= mainWidth * 0.5f + computY;

                for (int i = 0; i < yCnt; i++)
                {
                    GameObject leftMainObj = Instantiate(mainObj, multiSky.transform);
                    leftMainObj.transform.localPosition = mainPos;

                    GameObject rightMainObj = Instantiate(mainObj, multiSky.transform);
                    // The right copy shares the row with the left one and is shifted by one piece
                    // plus the gap.
                    rightMainObj.transform.localPosition = mainPos + new Vector3(mainLength + computX, 0.0f, 0.0f);

                    if (isStyle && i < yCnt - 1)
                    {
                        Transform fillObjOne = SplicingStyleTemplate(multiSky.StyleFillObj, multiSky.StyleEndFillObj, multiSky.FillObj, mainLength, fixSpace);
                        if (fillObjOne)
                        {
                            fillObjOne.transform.SetParent(multiSky.transform);
                            fillObjOne.transform.localPosition = mainPos + new Vector3(0.0f, 0.0f, -(mainWidth + fixSpace) * 0.5f);
                        }

                        Transform fillObjTwo = SplicingStyleTemplate(multiSky.StyleFillObj, multiSky.StyleEndFillObj, multiSky.FillObj, mainLength, fixSpace);
                        if (fillObjTwo)
                        {
                            fillObjTwo.transform.SetParent(multiSky.transform);
                            fillObjTwo.transform.localPosition = mainPos + new Vector3(mainLength + computX, 0.0f, -(mainWidth + fixSpace) * 0.5f);
                        }
                    }
                    mainPos.z -= mWidth;
                }

                // The middle band spans only the columns' height Width - 2 * computY and starts
                // right of the left column.
                GameObject upThing = CreateModeByArea(computX, surWidth - (computY * 2), ceilObj, ceilLength, ceilWidth, multiSky.FillObj);
                if (upThing)
                {
                    upThing.transform.SetParent(multiSky.transform);
                    upThing.transform.localPosition = new Vector3(mainLength, 0.0f, -computY);
                }
                // The strips above and below run the full Length, covering the ends of both
                // columns and the band.
                GameObject leftObj = NewFillEmptyArea(surLength, computY, multiSky, 2, isStyle);
                if (leftObj)
                {
                    leftObj.transform.SetParent(multiSky.transform);
                    leftObj.transform.localPosition = Vector3.zero;
                }
                GameObject rightObj = NewFillEmptyArea(surLength, computY, multiSky, 3, isStyle);
                if (rightObj)
                {
                    rightObj.transform.SetParent(multiSky.transform);
                    rightObj.transform.localPosition = new Vector3(0.0f, 0.0f, -(surWidth - computY));
                }
            }
            else if (surLength > mainLength && surWidth > mainWidth)
            {
                // A single centred column, used when two columns plus a gap do not fit across the
                // Length.
                computX = (surLength - mLength) * 0.5f;
                int yCnt = (int)(surWidth / mWidth);
                computY = (surWidth - yCnt * mWidth + fixSpace) * 0.5f;

                Vector3 mainPos = multiSky.transform.localPosition;
                mainPos.x = mainLength * 0.5f + computX;
                mainPos.z -= mainWidth * 0.5f + computY;

                for (int i = 0; i < yCnt; i++)
                {
                    GameObject newMainObj = Instantiate(mainObj, multiSky.transform);
                    newMainObj.transform.localPosition = mainPos;
                    if (isStyle && i < yCnt - 1)
                    {
                        Transform fillObj = SplicingStyleTemplate(multiSky.StyleFillObj, multiSky.StyleEndFillObj, multiSky.FillObj, mainLength, fixSpace);
                        if (fillObj)
                        {
                            fillObj.transform.SetParent(multiSky.transform);
                            fillObj.transform.localPosition = mainPos + new Vector3(0.0f, 0.0f, -(mainWidth + fixSpace) * 0.5f);
                        }
                    }
                    mainPos.z -= mWidth;
                }

                FillFourEdge(computX, computY, multiSky, isStyle);
            }
            else
            {
                computX = surLength;
                computY = surWidth;
                GameObject upCeil = NewFillEmptyArea(computX, computY, multiSky, 0, isStyle);
                if (upCeil)
                {
                    upCeil.transform.SetParent(multiSky.transform);
                    upCeil.transform.localPosition = Vector3.zero;
                }
            }
        }

        /// <summary>
        /// Places two rows of mainObj copies flush with the top and bottom edges, fills the band
        /// between them with ceilObj tiles, and fills left and right margins over the full Width
        /// with NewFillEmptyArea. Seams separate pieces within each row in styled mode. When two
        /// rows do not fit, one centred row with FillFourEdge margins is used, and failing that the
        /// whole region becomes fill.
        /// </summary>
        private void ComputeABSort7(MultiSkyProperty multiSky,
                                            GameObject mainObj,
                                            float mainLength,
                                            float mainWidth,
                                            GameObject ceilObj,
                                            float ceilLength,
                                            float ceilWidth,
                                            bool isFirstA,
                                            bool isStyle = false)
        {
            // space x is sum up with 2 side space length , y is only left side space length
            float surLength = multiSky.Length;
            float surWidth = multiSky.Width;
            float fixSpace = isStyle ? multiSky.StyleFillWidth - space_off : 0.0f;
            float mLength = mainLength + fixSpace;
            float mWidth = mainWidth;

            float computX = (surLength - mLength) * 0.5f;
            float computY = (surWidth - mWidth) * 0.5f;

            if (surWidth > mWidth * 2 && surLength > mLength)
            {
                // computY is the whole band between the two rows; the bottom row sits mainWidth +
                // computY below the top row.
                computY = surWidth - mWidth * 2;
                int xCnt = (int)(surLength / mLength);
                // Horizontal margin computed like the row layouts, with one fixSpace added back
                // for the missing trailing gap.
                computX = (surLength - xCnt * mLength + fixSpace) * 0.5f;

                Vector3 mainPos = multiSky.transform.localPosition;
                mainPos.x = mainLength * 0.5f + computX;
                mainPos.z -= mainWidth * 0.5f;

                for (int i = 0; i < xCnt; i++)
                {
                    GameObject topObj = Instantiate(mainObj, multiSky.transform);
                    topObj.transform.localPosition = mainPos;

                    GameObject downObj = Instantiate(mainObj, multiSky.transform);
                    downObj.transform.localPosition = mainPos + new Vector3(0.0f, 0.0f, -(mainWidth + computY));

                    if (isStyle && i < xCnt - 1)
                    {
                        Transform fillObjOne = SplicingStyleTemplate(multiSky.StyleFillObj, multiSky.StyleEndFillObj, multiSky.FillObj, mainWidth, fixSpace);
                        if (fillObjOne)
                        {
                            fillObjOne.transform.SetParent(multiSky.transform);
                            fillObjOne.transform.localRotation = Quaternion.Euler(0, 90, 0);
                            fillObjOne.transform.localPosition = mainPos + new Vector3((mainLength + fixSpace) * 0.5f, 0.0f, 0.0f);
                        }

                        Transform fillObjTwo = SplicingStyleTemplate(multiSky.StyleFillObj, multiSky.StyleEndFillObj, multiSky.FillObj, mainWidth, fixSpace);
                        if (fillObjTwo)
                        {
                            fillObjTwo.transform.SetParent(multiSky.transform);
                            fillObjTwo.transform.localRotation = Quaternion.Euler(0, 90, 0);
                            fillObjTwo.transform.localPosition = mainPos + new Vector3((mainLength + fixSpace) * 0.5f, 0.0f, -(mainWidth + computY));
                        }
                    }
                    mainPos.x += mLength;
                }

                // The band starts at the bottom edge of the top row and spans only the rows'
                // extent along x.
                GameObject leftThing = CreateModeByArea(surLength - computX * 2, computY, ceilObj, ceilLength, ceilWidth, multiSky.FillObj);
                if (leftThing)
                {
                    leftThing.transform.SetParent(multiSky.transform);
                    leftThing.transform.localPosition = new Vector3(computX, 0.0f, -mainWidth);
                }

                // Left and right margins run the full Width and take dir 0 and 1, so any style
                // stripes stand across them.
                GameObject upThing = NewFillEmptyArea(computX, surWidth, multiSky, 0, isStyle);
                if (upThing)
                {
                    upThing.transform.SetParent(multiSky.transform);
                    upThing.transform.localPosition = Vector3.zero;
                }

                GameObject downThing = NewFillEmptyArea(computX, surWidth, multiSky, 1, isStyle);
                if (downThing)
                {
                    downThing.transform.SetParent(multiSky.transform);
                    downThing.transform.localPosition = new Vector3(surLength - computX, 0.0f, 0.0f);
                }
            }
            else if (surLength > mainLength && surWidth > mainWidth)
            {
                computY = (surWidth - mWidth) * 0.5f;
                int xCnt = (int)(surLength / mLength);
                computX = (surLength - xCnt * mLength + fixSpace) * 0.5f;

                Vector3 mainPos = multiSky.transform.localPosition;
                mainPos.x = mainLength * 0.5f + computX;
                mainPos.z -= mainWidth * 0.5f + computY;

                for (int i = 0; i < xCnt; i++)
                {
                    GameObject newMainObj = Instantiate(mainObj, multiSky.transform);
                    newMainObj.transform.localPosition = mainPos;
                    if (isStyle && i < xCnt - 1)
                    {
                        Transform fillObj = SplicingStyleTemplate(multiSky.StyleFillObj, multiSky.StyleEndFillObj, multiSky.FillObj, mainWidth, fixSpace);
                        if (fillObj)
                        {
                            fillObj.transform.SetParent(multiSky.transform);
                            fillObj.transform.localRotation = Quaternion.Euler(0, 90, 0);
                            fillObj.transform.localPosition = mainPos + new Vector3((mainLength + fixSpace) * 0.5f, 0.0f, 0.0f);
                        }
                    }
                    mainPos.x += mLength;
                }

                FillFourEdge(computX, computY, multiSky, isStyle);
            }
            else
            {
                computX = surLength;
                computY = surWidth;
                GameObject upCeil = NewFillEmptyArea(computX, computY, multiSky, 0, isStyle);
                if (upCeil)
                {
                    upCeil.transform.SetParent(multiSky.transform);
                    upCeil.transform.localPosition = Vector3.zero;
                }
            }
        }

        /// <summary>
        /// Builds one column container for each object with CreateVDirSameTiling, both the same
        /// height, then repeats main column, gap, ceilObj column, gap across the Length. Styled
        /// mode adds full-height vertical seams between columns. If a full step does not fit, one
        /// pair with one seam, then one touching pair, is tried; otherwise the region becomes fill.
        /// The two column templates end switched off.
        /// </summary>
        private void ComputeABSort9(MultiSkyProperty multiSky,
                                            GameObject mainObj,
                                            float mainLength,
                                            float mainWidth,
                                            GameObject ceilObj,
                                            float ceilLength,
                                            float ceilWidth,
                                            bool isFirstA,
                                            bool isStyle = false)
        {
            // space x is sum up with 2 side space length , y is only left side space length
            float surLength = multiSky.Length;
            float surWidth = multiSky.Width;
            float fixSpace = isStyle ? multiSky.StyleFillWidth - space_off : 0.0f;
            bool isSpace = true;
            float mWidth = mainWidth + fixSpace;
            // Both kinds are stacked in columns down the Width; mComputY and cComputY are each
            // column's leftover margin, with one fixSpace added back for the missing trailing gap.
            int mYCnt = (int)(surWidth / mWidth);
            float mComputY = (surWidth - mYCnt * mWidth + fixSpace) * 0.5f;
            float cWidth = ceilWidth + fixSpace;
            int cYCnt = (int)(surWidth / cWidth);
            float cComputY = (surWidth - cYCnt * cWidth + fixSpace) * 0.5f;
            // The column height comes from the kind with the smaller margin, so both columns cover
            // the same height and line up. Example: Width 5, mainWidth 1, ceilWidth 1.5, no seams:
            // main fits 5 with margin 0 and ceilObj fits 3 with margin 0.25, so height 5 is used
            // and the ceilObj column spreads its 0.25 margins inside it.
            bool isMainLess = mComputY > cComputY;
            float yCompX = isMainLess ? cComputY : mComputY;
            float computX = 0.0f;

            GameObject mainThing = null;
            GameObject ceilThing = null;

            if (surWidth > mainWidth && surWidth > ceilWidth && (mYCnt > 0 || cYCnt > 0))
            {
                if (isMainLess)
                {
                    // The column containers are templates copied once per pair; their "(Clone)"
                    // name lets ClearCloneObj remove them on the next run.
                    mainThing = CreateVDirSameTiling(multiSky, cYCnt * cWidth - fixSpace, mainObj, mainLength, mainWidth, isStyle);
                    mainThing.transform.SetParent(multiSky.transform);
                    ceilThing = CreateVDirSameTiling(multiSky, cYCnt * cWidth - fixSpace, ceilObj, ceilLength, ceilWidth, isStyle);
                    ceilThing.transform.SetParent(multiSky.transform);
                }
                else
                {
                    mainThing = CreateVDirSameTiling(multiSky, mYCnt * mWidth - fixSpace, mainObj, mainLength, mainWidth, isStyle);
                    mainThing.transform.SetParent(multiSky.transform);
                    ceilThing = CreateVDirSameTiling(multiSky, mYCnt * mWidth - fixSpace, ceilObj, ceilLength, ceilWidth, isStyle);
                    ceilThing.transform.SetParent(multiSky.transform);
                }

                // One step is a main column, a gap, a ceilObj column and another gap. Example:
                // mainLength 1.5, ceilLength 1, fixSpace 0.5 give step 3.5; Length 12 fits 3 steps
                // with margin (12 - 10.5 + 0.5) / 2 = 1.
                float tmpLength = mainLength + fixSpace + ceilLength + fixSpace;
                if (surLength > tmpLength)
                {
                    int xCnt = (int)(surLength / tmpLength);
                    computX = (surLength - xCnt * tmpLength + fixSpace) * 0.5f;
                    Vector3 tmpPos = multiSky.transform.localPosition;
                    tmpPos.x += computX;
                    // Column containers are corner-anchored, so the pair starts at the left margin
                    // and the top margin yCompX.
                    tmpPos.z -= yCompX;

                    for (int i = 0; i < xCnt; i++)
                    {
                        GameObject tmpMain = Instantiate(mainThing, multiSky.transform);
                        tmpMain.transform.localPosition = tmpPos;

                        if (isStyle)
                        {
                            // The seam between the main and ceilObj columns is as tall as the
                            // column (Width less both margins), centred in the gap after the main
                            // column and halfway down the column.
                            Transform fillObjOne = SplicingStyleTemplate(multiSky.StyleFillObj, multiSky.StyleEndFillObj, multiSky.FillObj, surWidth - yCompX * 2, fixSpace);
                            if (fillObjOne)
                            {
                                fillObjOne.transform.SetParent(multiSky.transform);
                                fillObjOne.transform.localRotation = Quaternion.Euler(0, 90, 0);
                                fillObjOne.transform.localPosition = tmpPos + new Vector3(mainLength + fixSpace * 0.5f, 0.0f, -(surWidth * 0.5f - yCompX));
                            }
                        }

                        GameObject tmpCeil = Instantiate(ceilThing, multiSky.transform);
                        tmpCeil.transform.localPosition = tmpPos + new Vector3(mainLength + fixSpace, 0.0f, 0.0f);

                        // A seam after the ceilObj column is added for every step except the last,
                        // so no seam reaches the right margin.
                        if (isStyle && i < xCnt - 1)
                        {
                            Transform fillObjTwo = SplicingStyleTemplate(multiSky.StyleFillObj, multiSky.StyleEndFillObj, multiSky.FillObj, surWidth - yCompX * 2, fixSpace);
                            if (fillObjTwo)
                            {
                                fillObjTwo.transform.SetParent(multiSky.transform);
                                fillObjTwo.transform.localRotation = Quaternion.Euler(0, 90, 0);
                                fillObjTwo.transform.localPosition = tmpPos + new Vector3(mainLength + ceilLength + fixSpace * 1.5f, 0.0f, -(surWidth * 0.5f - yCompX));
                            }
                        }

                        tmpPos.x += tmpLength;
                    }
                }
                else if (surLength > mainLength + fixSpace + ceilLength)
                {
                    computX = (surLength - mainLength - ceilLength - fixSpace) * 0.5f;
                    Vector3 tmpPos = multiSky.transform.localPosition;
                    tmpPos.x += computX;
                    tmpPos.z -= yCompX;
                    GameObject tmpMain = Instantiate(mainThing, multiSky.transform);
                    tmpMain.transform.localPosition = tmpPos;
                    if (isStyle)
                    {
                        Transform fillObj = SplicingStyleTemplate(multiSky.StyleFillObj, multiSky.StyleEndFillObj, multiSky.FillObj, surWidth - yCompX * 2, fixSpace);
                        if (fillObj)
                        {
                            fillObj.transform.SetParent(multiSky.transform);
                            fillObj.transform.localRotation = Quaternion.Euler(0, 90, 0);
                            fillObj.transform.localPosition = tmpPos + new Vector3(mainLength + fixSpace * 0.5f, 0.0f, -(surWidth * 0.5f - yCompX));
                        }
                    }
                    GameObject tmpCeil = Instantiate(ceilThing, multiSky.transform);
                    tmpCeil.transform.localPosition = tmpPos + new Vector3(mainLength + fixSpace, 0.0f, 0.0f);
                }
                else if (surLength > mainLength + ceilLength)
                {
                    computX = (surLength - mainLength - ceilLength) * 0.5f;
                    Vector3 tmpPos = multiSky.transform.localPosition;
                    tmpPos.x += computX;
                    tmpPos.z -= yCompX;
                    GameObject tmpMain = Instantiate(mainThing, multiSky.transform);
                    tmpMain.transform.localPosition = tmpPos;
                    GameObject tmpCeil = Instantiate(ceilThing, multiSky.transform);
                    tmpCeil.transform.localPosition = tmpPos + new Vector3(mainLength, 0.0f, 0.0f);
                }
                else
                {
                    isSpace = false;
                    computX = surLength;
                    yCompX = surWidth;
                }

                // The column templates remain under multiSky but are switched off, so only their
                // copies show.
                mainThing.SetActive(false);
                ceilThing.SetActive(false);
            }
            else
            {
                isSpace = false;
                computX = surLength;
                yCompX = surWidth;
            }

            if (isSpace)
            {
                FillFourEdge(computX, yCompX, multiSky, isStyle);
            }
            else
            {
                GameObject upCeil = NewFillEmptyArea(computX, yCompX, multiSky, 0, isStyle);
                if (upCeil)
                {
                    upCeil.transform.SetParent(multiSky.transform);
                    upCeil.transform.localPosition = Vector3.zero;
                }
            }
        }

        /// <summary>
        /// Mirror of ComputeABSort9 with rows stacked down the Width instead of columns along the
        /// Length. Names are swapped relative to their axis: yCompX is the margin along x and
        /// computX the margin along z, which is why FillFourEdge and NewFillEmptyArea receive
        /// yCompX first. Fallbacks follow the same order: one pair with a seam, one touching pair,
        /// then the whole region as fill.
        /// </summary>
        private void ComputeABSort10(MultiSkyProperty multiSky,
                                            GameObject mainObj,
                                            float mainLength,
                                            float mainWidth,
                                            GameObject ceilObj,
                                            float ceilLength,
                                            float ceilWidth,
                                            bool isFirstA,
                                            bool isStyle = false)
        {
            // space x is sum up with 2 side space length , y is only left side space length
            float surLength = multiSky.Length;
            float surWidth = multiSky.Width;
            float fixSpace = isStyle ? multiSky.StyleFillWidth - space_off : 0.0f;
            bool isSpace = true;
            float mLength = mainLength + fixSpace;
            // Counts and margins here run along the Length for each kind, with one fixSpace added
            // back for the missing trailing gap.
            int mYCnt = (int)(surLength / mLength);
            float mComputY = (surLength - mYCnt * mLength + fixSpace) * 0.5f;
            float cLength = ceilLength + fixSpace;
            int cYCnt = (int)(surLength / cLength);
            float cComputY = (surLength - cYCnt * cLength + fixSpace) * 0.5f;
            // As in ComputeABSort9, the kind with the smaller margin sets the row length so main
            // and ceilObj rows line up at both ends.
            bool isMainLess = mComputY > cComputY;
            float yCompX = isMainLess ? cComputY : mComputY;
            float computX = 0.0f;

            GameObject mainThing = null;
            GameObject ceilThing = null;

            if (surLength > mainLength && surLength > ceilLength && (mYCnt > 0 || cYCnt > 0))
            {
                if (isMainLess)
                {
                    mainThing = CreateHDirSameTiling(multiSky, cYCnt * cLength - fixSpace, mainObj, mainLength, mainWidth, isStyle);
                    mainThing.transform.SetParent(multiSky.transform);
                    ceilThing = CreateHDirSameTiling(multiSky, cYCnt * cLength - fixSpace, ceilObj, ceilLength, ceilWidth, isStyle);
                    ceilThing.transform.SetParent(multiSky.transform);
                }
                else
                {
                    mainThing = CreateHDirSameTiling(multiSky, mYCnt * mLength - fixSpace, mainObj, mainLength, mainWidth, isStyle);
                    mainThing.transform.SetParent(multiSky.transform);
                    ceilThing = CreateHDirSameTiling(multiSky, mYCnt * mLength - fixSpace, ceilObj, ceilLength, ceilWidth, isStyle);
                    ceilThing.transform.SetParent(multiSky.transform);
                }

                // One step down z is a main row, a gap, a ceilObj row and another gap.
                float tmpLength = mainWidth + fixSpace + ceilWidth + fixSpace;

                if (surWidth > tmpLength)
                {
                    int xCnt = (int)(surWidth / tmpLength);
                    computX = (surWidth - xCnt * tmpLength + fixSpace) * 0.5f;
                    Vector3 tmpPos = multiSky.transform.localPosition;
                    tmpPos.z -= computX;
                    tmpPos.x += yCompX;

                    for (int i = 0; i < xCnt; i++)
                    {
                        GameObject tmpMain = Instantiate(mainThing, multiSky.transform);
                        tmpMain.transform.localPosition = tmpPos;
                        if (isStyle)
                        {
                            Transform fillObjOne = SplicingStyleTemplate(multiSky.StyleFillObj, multiSky.StyleEndFillObj, multiSky.FillObj, surLength - yCompX * 2, fixSpace);
                            if (fillObjOne)
                            {
                                fillObjOne.transform.SetParent(multiSky.transform);
                                // The seam under the main row runs along x, as long as the row,
                                // centred in the gap below it.
                                fillObjOne.transform.localPosition = tmpPos + new Vector3(surLength * 0.5f - yCompX, 0.0f, -(mainWidth + fixSpace * 0.5f));
                            }
                        }
                        GameObject tmpCeil = Instantiate(ceilThing, multiSky.transform);
                        tmpCeil.transform.localPosition = tmpPos + new Vector3(0.0f, 0.0f, -(mainWidth + fixSpace));
                        if (isStyle && i < xCnt - 1)
                        {
                            Transform fillObjTwo = SplicingStyleTemplate(multiSky.StyleFillObj, multiSky.StyleEndFillObj, multiSky.FillObj, surLength - yCompX * 2, fixSpace);
                            if (fillObjTwo)
                            {
                                fillObjTwo.transform.SetParent(multiSky.transform);
                                // A seam under the ceilObj row is added for every step except the
                                // last.
                                fillObjTwo.transform.localPosition = tmpPos + new Vector3(surLength * 0.5f - yCompX, 0.0f, -(mainWidth + fixSpace * 1.5f + ceilWidth));
                            }
                        }

                        tmpPos.z -= tmpLength;
                    }
                }
                else if (surWidth > mainWidth + fixSpace + ceilWidth)
                {
                    computX = (surWidth - mainWidth - ceilWidth - fixSpace) * 0.5f;
                    Vector3 tmpPos = multiSky.transform.localPosition;
                    tmpPos.z -= computX;
                    tmpPos.x += yCompX;
                    GameObject tmpMain = Instantiate(mainThing, multiSky.transform);
                    tmpMain.transform.localPosition = tmpPos;
                    if (isStyle)
                    {
                        Transform fillObj = SplicingStyleTemplate(multiSky.StyleFillObj, multiSky.StyleEndFillObj, multiSky.FillObj, surLength - yCompX * 2, fixSpace);
                        if (fillObj)
                        {
                            fillObj.transform.SetParent(multiSky.transform);
                            fillObj.transform.localPosition = tmpPos + new Vector3(surLength * 0.5f - yCompX, 0.0f, -(mainWidth + fixSpace * 0.5f));
                        }
                    }
                    GameObject tmpCeil = Instantiate(ceilThing, multiSky.transform);
                    tmpCeil.transform.localPosition = tmpPos + new Vector3(0.0f, 0.0f, -(mainWidth + fixSpace));
                }
                else if (surWidth > mainWidth + ceilWidth)
                {
                    computX = (surWidth - mainWidth - ceilWidth) * 0.5f;
                    Vector3 tmpPos = multiSky.transform.localPosition;
                    tmpPos.z -= computX;
                    tmpPos.x += yCompX;
                    GameObject tmpMain = Instantiate(mainThing, multiSky.transform);
                    tmpMain.transform.localPosition = tmpPos;
                    GameObject tmpCeil = Instantiate(ceilThing, multiSky.transform);
                    tmpCeil.transform.localPosition = tmpPos + new Vector3(0.0f, 0.0f, -(mainWidth));
                }
                else
                {
                    // Nothing fits, so both margins become the full region sizes for the single
                    // fill area below.
                    isSpace = false;
                    yCompX = surLength;
                    computX = surWidth;
                }

                mainThing.SetActive(false);
                ceilThing.SetActive(false);
            }
            else
            {
                isSpace = false;
                yCompX = surLength;
                computX = surWidth;
            }

            if (isSpace)
            {
                FillFourEdge(yCompX, computX, multiSky, isStyle);
            }
            else
            {
                GameObject upCeil = NewFillEmptyArea(yCompX, computX, multiSky, 0, isStyle);
                if (upCeil)
                {
                    upCeil.transform.SetParent(multiSky.transform);
                    upCeil.transform.localPosition = Vector3.zero;
                }
            }
        }

        /// <summary>
        /// Returns a fresh "tiling(Clone)" container holding one column of mainObj copies Width
        /// tall, or null when Width is not positive. Seams are used only when isStyle is set and
        /// both style templates exist. The container is created at the scene root with a zero
        /// position; callers parent it and place it by its top-left corner.
        /// </summary>
        private GameObject CreateVDirSameTiling(MultiSkyProperty multiSky, float Width, GameObject mainObj, float mainLength, float mainWidth, bool isStyle = false)
        {
            if (Width <= 0.0f)
            {
                return null;
            }
            else
            {
                GameObject tmpObj = new GameObject("tiling(Clone)");
                tmpObj.transform.localPosition = Vector3.zero;
                if (isStyle && multiSky.StyleFillObj != null && multiSky.StyleEndFillObj != null)
                {
                    createVDirSameTiling(multiSky, tmpObj, Width, mainObj, mainLength, mainWidth, true);
                }
                else
                {
                    createVDirSameTiling(multiSky, tmpObj, Width, mainObj, mainLength, mainWidth);
                }

                return tmpObj;
            }
        }

        /// <summary>
        /// Fills the container with as many mainObj copies as fit down Width, each followed by a
        /// seam gap except the last, and closes the leftover equally above and below with FillObj
        /// pieces mainLength wide. Example: Width 5, mainWidth 1.2, fixSpace 0.3 give step 1.5, 3
        /// copies and margins (5 - 4.5 + 0.3) / 2 = 0.4, so 0.4 + 1.2 + 0.3 + 1.2 + 0.3 + 1.2 + 0.4
        /// = 5.
        /// </summary>
        private void createVDirSameTiling(MultiSkyProperty multiSky, GameObject tilingObj, float Width, GameObject mainObj, float mainLength, float mainWidth, bool isStyle = false)
        {
            float fixSpace = isStyle ? multiSky.StyleFillWidth - space_off : 0.0f;
            float tmpLength = mainWidth + fixSpace;
            int mYCnt = (int)(Width / tmpLength);
            float mComputY = (Width - mYCnt * tmpLength + fixSpace) * 0.5f;

            Vector3 tmpPos = tilingObj.transform.localPosition;
            tmpPos.x += mainLength * 0.5f;
            tmpPos.z -= mainWidth * 0.5f + mComputY;

            GameObject styleFillUpThing = GameObject.Instantiate<GameObject>(multiSky.FillObj, tilingObj.transform);
            // The prefab's x and z scale is read before stretching, so ChangeFillMaterialTexture
            // can keep the texture density per unit length.
            Vector2 upDs = new Vector2(styleFillUpThing.transform.localScale.x, styleFillUpThing.transform.localScale.z);
            styleFillUpThing.transform.localScale = new Vector3(mainLength, 1.0f, mComputY);
            ChangeFillMaterialTexture(styleFillUpThing.transform, upDs, new Vector2(mainLength, mComputY));
            // The top fill piece is centred half its own height below the top edge, in line with
            // the column's centre x.
            styleFillUpThing.transform.localPosition = new Vector3(tmpPos.x, 0.0f, -mComputY * 0.5f);

            for (int i = 0; i < mYCnt; i++)
            {
                GameObject newMainObj = Instantiate(mainObj, tilingObj.transform);
                newMainObj.transform.localPosition = tmpPos;

                if (isStyle && i < mYCnt - 1)
                {
                    Transform fillObj = SplicingStyleTemplate(multiSky.StyleFillObj, multiSky.StyleEndFillObj, multiSky.FillObj, mainLength, fixSpace);
                    if (fillObj)
                    {
                        fillObj.transform.SetParent(tilingObj.transform);
                        fillObj.transform.localPosition = tmpPos + new Vector3(0.0f, 0.0f, -(mainWidth + fixSpace) * 0.5f);
                    }
                }
                tmpPos.z -= tmpLength;
            }

            GameObject styleFillDwThing = GameObject.Instantiate<GameObject>(multiSky.FillObj, tilingObj.transform);
            Vector2 dwDs = new Vector2(styleFillDwThing.transform.localScale.x, styleFillDwThing.transform.localScale.z);
            styleFillDwThing.transform.localScale = new Vector3(mainLength, 1.0f, mComputY);
            ChangeFillMaterialTexture(styleFillDwThing.transform, dwDs, new Vector2(mainLength, mComputY));
            // The loop leaves tmpPos.x unchanged, so the bottom piece lines up with the top one
            // and sits mComputY / 2 above the column's far end.
            styleFillDwThing.transform.localPosition = new Vector3(tmpPos.x, 0.0f, -(Width - mComputY * 0.5f));
        }

        /// <summary>
        /// Row counterpart of CreateVDirSameTiling: returns a "tiling(Clone)" container with one
        /// row of mainObj copies Length long, or null when Length is not positive, using seams only
        /// when both style templates exist.
        /// </summary>
        private GameObject CreateHDirSameTiling(MultiSkyProperty multiSky, float Length, GameObject mainObj, float mainLength, float mainWidth, bool isStyle = false)
        {
            if (Length <= 0.0f)
            {
                return null;
            }
            else
            {
                GameObject tmpObj = new GameObject("tiling(Clone)");
                tmpObj.transform.localPosition = Vector3.zero;
                if (isStyle && multiSky.StyleFillObj != null && multiSky.StyleEndFillObj != null)
                {
                    createHDirSameTiling(multiSky, tmpObj, Length, mainObj, mainLength, mainWidth, true);
                }
                else
                {
                    createHDirSameTiling(multiSky, tmpObj, Length, mainObj, mainLength, mainWidth);
                }

                return tmpObj;
            }
        }

        /// <summary>
        /// Fills the container with as many mainObj copies as fit along Length, each followed by a
        /// seam gap except the last, and closes the leftover equally left and right with FillObj
        /// pieces mainWidth tall. Example: Length 7, mainLength 2, fixSpace 0.5 give step 2.5, 2
        /// copies and margins (7 - 5 + 0.5) / 2 = 1.25, so 1.25 + 2 + 0.5 + 2 + 1.25 = 7.
        /// </summary>
        private void createHDirSameTiling(MultiSkyProperty multiSky, GameObject tilingObj, float Length, GameObject mainObj, float mainLength, float mainWidth, bool isStyle = false)
        {
            float fixSpace = isStyle ? multiSky.StyleFillWidth - space_off : 0.0f;
            float tmpWidth = mainLength + fixSpace;
            int mYCnt = (int)(Length / tmpWidth);
            float mComputY = (Length - mYCnt * tmpWidth + fixSpace) * 0.5f;

            Vector3 tmpPos = tilingObj.transform.localPosition;
            tmpPos.x += mainLength * 0.5f + mComputY;
            tmpPos.z -= mainWidth * 0.5f;

            GameObject styleFillUpThing = GameObject.Instantiate<GameObject>(multiSky.FillObj, tilingObj.transform);
            Vector2 upDs = new Vector2(styleFillUpThing.transform.localScale.x, styleFillUpThing.transform.localScale.z);
            styleFillUpThing.transform.localScale = new Vector3(mComputY, 1.0f, mainWidth);
            ChangeFillMaterialTexture(styleFillUpThing.transform, upDs, new Vector2(mComputY, mainWidth));
            styleFillUpThing.transform.localPosition = new Vector3(mComputY * 0.5f, 0.0f, -mainWidth * 0.5f);

            for (int i = 0; i < mYCnt; i++)
            {
                GameObject newMainObj = Instantiate(mainObj, tilingObj.transform);
                newMainObj.transform.localPosition = tmpPos;

                if (isStyle && i < mYCnt - 1)
                {
                    Transform fillObj = SplicingStyleTemplate(multiSky.StyleFillObj, multiSky.StyleEndFillObj, multiSky.FillObj, mainWidth, fixSpace);
                    if (fillObj)
                    {
                        fillObj.transform.SetParent(tilingObj.transform);
                        // Seams are built along local x, so they are turned 90 degrees to stand
                        // across the row in the middle of the gap.
                        fillObj.transform.localRotation = Quaternion.Euler(0, 90, 0);
                        fillObj.transform.localPosition = tmpPos + new Vector3((mainLength + fixSpace) * 0.5f, 0.0f, 0.0f);
                    }
                }
                tmpPos.x += tmpWidth;
            }

            GameObject styleFillDwThing = GameObject.Instantiate<GameObject>(multiSky.FillObj, tilingObj.transform);
            Vector2 dwDs = new Vector2(styleFillDwThing.transform.localScale.x, styleFillDwThing.transform.localScale.z);
            styleFillDwThing.transform.localScale = new Vector3(mComputY, 1.0f, mainWidth);
            ChangeFillMaterialTexture(styleFillDwThing.transform, dwDs, new Vector2(mComputY, mainWidth));
            // The right end piece keeps the row's centre line tmpPos.z = -mainWidth / 2 and sits
            // half its width before the row's far end.
            styleFillDwThing.transform.localPosition = new Vector3(Length - mComputY * 0.5f, 0.0f, tmpPos.z);
        }

        /// <summary>
        /// Places one mainObj copy at the centre and hands the four margins to FillFourEdge. If the
        /// piece is not strictly smaller than the region on both axes, the whole region becomes one
        /// fill area instead.
        /// </summary>
        private void ComputeSort1(MultiSkyProperty multiSky,
                                            GameObject mainObj,
                                            float mainLength,
                                            float mainWidth,
                                            bool isStyle = false)
        {
            float surLength = multiSky.Length;
            float surWidth = multiSky.Width;
            bool isSpace = true;
            float computX = (surLength - mainLength) * 0.5f;
            float computY = (surWidth - mainWidth) * 0.5f;

            if (surLength > mainLength && surWidth > mainWidth)
            {
                Vector3 mainPos = multiSky.transform.localPosition;
                // The centre of the region is half the Length right and half the Width down from
                // the parent's local position.
                mainPos.z -= surWidth * 0.5f;
                mainPos.x += surLength * 0.5f;
                GameObject mainThing = Instantiate(mainObj);
                mainThing.transform.SetParent(multiSky.transform);
                mainThing.transform.localPosition = mainPos;
            }
            else
            {
                isSpace = false;
                computX = surLength;
                computY = surWidth;
            }

            if (isSpace)
            {
                FillFourEdge(computX, computY, multiSky, isStyle);
            }
            else
            {
                GameObject upCeil = NewFillEmptyArea(computX, computY, multiSky, 0, isStyle);
                if (upCeil)
                {
                    upCeil.transform.SetParent(multiSky.transform);
                    upCeil.transform.localPosition = Vector3.zero;
                }
            }
        }

        /// <summary>
        /// Fills the region with a full grid of mainObj copies separated by seam gaps in styled
        /// mode, with corner pieces where horizontal and vertical seams meet. Leftover margins go
        /// to FillFourEdge. If the grid cannot fit, one centred copy is tried, then the whole
        /// region as fill.
        /// </summary>
        private void ComputeSort2(MultiSkyProperty multiSky,
                                            GameObject mainObj,
                                            float mainLength,
                                            float mainWidth,
                                            bool isStyle = false)
        {
            float surLength = multiSky.Length;
            float surWidth = multiSky.Width;
            float fixSpace = isStyle ? multiSky.StyleFillWidth - space_off : 0.0f;
            bool isSpace = true;
            float mLength = mainLength + fixSpace;
            float mWidth = mainWidth + fixSpace;
            // The fit test uses the whole spare length and width, so one cell plus gap only has to
            // fit, without requiring a margin on each side.
            float computX = surLength - mLength;
            float computY = surWidth - mWidth;

            if (computX > 0 && computY > 0)
            {
                int yCnt = (int)(surLength / mLength);
                int xCnt = (int)(surWidth / mWidth);
                // Margins add back one fixSpace since the last cell needs no gap. Example: Length
                // 7, mainLength 2, fixSpace 0.5 give step 2.5, yCnt 2 and computX (7 - 5 + 0.5) /
                // 2 = 1.25.
                computX = (surLength - mLength * yCnt + fixSpace) * 0.5f;
                computY = (surWidth - mWidth * xCnt + fixSpace) * 0.5f;

                Vector3 tmpPos = multiSky.transform.localPosition;
                tmpPos.z -= mainWidth * 0.5f + computY;

                for (int i = 0; i < xCnt; i++)
                {
                    // Each row restarts x at the first piece's centre, since mainObj copies are
                    // centre-anchored.
                    tmpPos.x = mainLength * 0.5f + computX;
                    for (int j = 0; j < yCnt; j++)
                    {
                        GameObject newMainObj = Instantiate(mainObj, multiSky.transform);
                        newMainObj.transform.localPosition = tmpPos;

                        if (isStyle)
                        {
                            if (i < xCnt - 1)
                            {
                                Transform downFill = SplicingStyleTemplate(multiSky.StyleFillObj, multiSky.StyleEndFillObj, multiSky.FillObj, mainLength, fixSpace);
                                if (downFill)
                                {
                                    downFill.transform.SetParent(multiSky.transform);
                                    downFill.transform.localPosition = tmpPos + new Vector3(0.0f, 0.0f, -(mainWidth + fixSpace) * 0.5f);
                                }
                                if (j < yCnt - 1)
                                {
                                    // The corner piece sits at the middle of the gap crossing
                                    // below and right of the piece, present only where both a seam
                                    // below and a seam to the right exist.
                                    GameObject rightCornerObj = Instantiate<GameObject>(multiSky.StyleEndFillObj);
                                    rightCornerObj.transform.SetParent(multiSky.transform);
                                    rightCornerObj.transform.localPosition = tmpPos + new Vector3((mainLength + fixSpace) * 0.5f, 0.0f, -(mainWidth + fixSpace) * 0.5f);
                                }
                            }
                            if (j < yCnt - 1)
                            {
                                Transform rightFill = SplicingStyleTemplate(multiSky.StyleFillObj, multiSky.StyleEndFillObj, multiSky.FillObj, mainWidth, fixSpace);
                                if (rightFill)
                                {
                                    rightFill.transform.SetParent(multiSky.transform);
                                    rightFill.transform.localRotation = Quaternion.Euler(0, 90, 0);
                                    rightFill.transform.localPosition = tmpPos + new Vector3((mainLength + fixSpace) * 0.5f, 0.0f, 0.0f);
                                }
                            }
                        }
                        tmpPos.x += mLength;
                    }
                    tmpPos.z -= mWidth;
                }
            }
            else if (surLength > mainLength && surWidth > mainWidth)
            {
                computX = (surLength - mainLength) * 0.5f;
                computY = (surWidth - mainWidth) * 0.5f;
                Vector3 mainPos = multiSky.transform.localPosition;
                mainPos.z -= surWidth * 0.5f;
                mainPos.x += surLength * 0.5f;
                GameObject mainThing = Instantiate(mainObj);
                mainThing.transform.SetParent(multiSky.transform);
                mainThing.transform.localPosition = mainPos;
            }
            else
            {
                isSpace = false;
                computX = surLength;
                computY = surWidth;
            }

            if (isSpace)
            {
                FillFourEdge(computX, computY, multiSky, isStyle);
            }
            else
            {
                GameObject upCeil = NewFillEmptyArea(computX, computY, multiSky, 0, isStyle);
                if (upCeil)
                {
                    upCeil.transform.SetParent(multiSky.transform);
                    upCeil.transform.localPosition = Vector3.zero;
                }
            }
        }

        /// <summary>
        /// Stacks mainObj copies in one centred column with seams between them in styled mode;
        /// margins left, right, above and below go to FillFourEdge. Falls back to one centred copy,
        /// then to the whole region as fill.
        /// </summary>
        private void ComputeSort3(MultiSkyProperty multiSky,
                                            GameObject mainObj,
                                            float mainLength,
                                            float mainWidth,
                                            bool isStyle = false)
        {
            float surLength = multiSky.Length;
            float surWidth = multiSky.Width;
            float fixSpace = isStyle ? multiSky.StyleFillWidth - space_off : 0.0f;
            bool isSpace = true;
            float mLength = mainLength;
            float mWidth = mainWidth + fixSpace;
            float computX = surLength - mLength;
            float computY = surWidth - mWidth;

            if (computX > 0 && computY > 0)
            {
                // yCnt counts pieces with gaps down the Width; the vertical margin adds back one
                // fixSpace, while the horizontal margin is plain half the spare length.
                int yCnt = (int)(surWidth / mWidth);
                computX = (surLength - mainLength) * 0.5f;
                computY = (surWidth - yCnt * mWidth + fixSpace) * 0.5f;

                Vector3 tmpPos = multiSky.transform.localPosition;
                tmpPos.x += mainLength * 0.5f + computX;
                tmpPos.z -= mainWidth * 0.5f + computY;

                for (int i = 0; i < yCnt; i++)
                {
                    GameObject newMainObj = Instantiate(mainObj, multiSky.transform);
                    newMainObj.transform.localPosition = tmpPos;
                    if (isStyle && i < yCnt - 1)
                    {
                        Transform fillObj = SplicingStyleTemplate(multiSky.StyleFillObj, multiSky.StyleEndFillObj, multiSky.FillObj, mainLength, fixSpace);
                        if (fillObj)
                        {
                            fillObj.transform.SetParent(multiSky.transform);
                            fillObj.transform.localPosition = tmpPos + new Vector3(0.0f, 0.0f, -(mainWidth + fixSpace) * 0.5f);
                        }
                    }
                    tmpPos.z -= mWidth;
                }
            }
            else if (surLength > mainLength && surWidth > mainWidth)
            {
                computX = (surLength - mainLength) * 0.5f;
                computY = (surWidth - mainWidth) * 0.5f;
                Vector3 mainPos = multiSky.transform.localPosition;
                mainPos.z -= surWidth * 0.5f;
                mainPos.x += surLength * 0.5f;
                GameObject mainThing = Instantiate(mainObj);
                mainThing.transform.SetParent(multiSky.transform);
                mainThing.transform.localPosition = mainPos;
            }
            else
            {
                isSpace = false;
                computX = surLength;
                computY = surWidth;
            }
            if (isSpace)
            {
                FillFourEdge(computX, computY, multiSky, isStyle);
            }
            else
            {
                GameObject upCeil = NewFillEmptyArea(computX, computY, multiSky, 0, isStyle);
                if (upCeil)
                {
                    upCeil.transform.SetParent(multiSky.transform);
                    upCeil.transform.localPosition = Vector3.zero;
                }
            }
        }

        /// <summary>
        /// Lays mainObj copies in one centred row along x with vertical seams between them in
        /// styled mode; margins on all four sides go to FillFourEdge. Falls back to one centred
        /// copy, then to the whole region as fill.
        /// </summary>
        private void ComputeSort4(MultiSkyProperty multiSky,
                                            GameObject mainObj,
                                            float mainLength,
                                            float mainWidth,
                                            bool isStyle = false)
        {
            float surLength = multiSky.Length;
            float surWidth = multiSky.Width;
            float fixSpace = isStyle ? multiSky.StyleFillWidth - space_off : 0.0f;
            bool isSpace = true;
            float mLength = mainLength + fixSpace;
            float mWidth = mainWidth;
            float computX = surLength - mLength;
            float computY = surWidth - mWidth;

            if (computX > 0 && computY > 0)
            {
                // yCnt counts pieces with gaps along the Length, and the horizontal margin adds
                // back one fixSpace for the missing trailing gap.
                int yCnt = (int)(surLength / mLength);

                computX = (surLength - yCnt * mLength + fixSpace) * 0.5f;
                computY = (surWidth - mainWidth) * 0.5f;

                Vector3 tmpPos = multiSky.transform.localPosition;
                tmpPos.x = mainLength * 0.5f + computX;
                tmpPos.z -= mainWidth * 0.5f + computY;
                for (int i = 0; i < yCnt; i++)
                {

                    GameObject newMainObj = Instantiate(mainObj, multiSky.transform);
                    newMainObj.transform.localPosition = tmpPos;
                    if (isStyle && i < yCnt - 1)
                    {
                        Transform fillObj = SplicingStyleTemplate(multiSky.StyleFillObj, multiSky.StyleEndFillObj, multiSky.FillObj, mainWidth, fixSpace);
                        if (fillObj)
                        {
                            fillObj.transform.SetParent(multiSky.transform);
                            fillObj.transform.localRotation = Quaternion.Euler(0, 90, 0);
                            fillObj.transform.localPosition = tmpPos + new Vector3((mainLength + fixSpace) * 0.5f, 0.0f, 0.0f);
                        }
                    }

                    tmpPos.x += mLength;
                }
            }
            else if (surLength > mainLength && surWidth > mainWidth)
            {
                computX = (surLength - mainLength) * 0.5f;
                computY = (surWidth - mainWidth) * 0.5f;
                Vector3 mainPos = multiSky.transform.localPosition;
                mainPos.z -= surWidth * 0.5f;
                mainPos.x += surLength * 0.5f;
                GameObject mainThing = Instantiate(mainObj);
                mainThing.transform.SetParent(multiSky.transform);
                mainThing.transform.localPosition = mainPos;
            }
            else
            {
                isSpace = false;
                computX = surLength;
                computY = surWidth;
            }
            if (isSpace)
            {
                FillFourEdge(computX, computY, multiSky, isStyle);
            }
            else
            {
                GameObject upCeil = NewFillEmptyArea(computX, computY, multiSky, 0, isStyle);
                if (upCeil)
                {
                    upCeil.transform.SetParent(multiSky.transform);
                    upCeil.transform.localPosition = Vector3.zero;
                }
            }
        }

        /// <summary>
        /// Places mainObj copies on the outer ring of a grid, with seams only between ring
        /// neighbours in styled mode, and fills the inside with one NewFillEmptyArea rather than
        /// ceilObj tiles. Ring rules, wNum and hNum follow ComputeABSort5. Margins go to
        /// FillFourEdge; when the grid cannot fit, one centred copy is tried, then the whole region
        /// as fill.
        /// </summary>
        private void ComputeSort5(MultiSkyProperty multiSky,
                                            GameObject mainObj,
                                            float mainLength,
                                            float mainWidth,
                                            bool isStyle = false)
        {
            float surLength = multiSky.Length;
            float surWidth = multiSky.Width;
            float fixSpace = isStyle ? multiSky.StyleFillWidth - space_off : 0.0f;
            bool isSpace = true;
            float mLength = mainLength + fixSpace;
            float mWidth = mainWidth + fixSpace;
            float computX = surLength - mLength;
            float computY = surWidth - mWidth;

            if (computX > 0 && computY > 0)
            {
                int yCnt = (int)(surLength / mLength);
                int xCnt = (int)(surWidth / mWidth);
                computX = (surLength - mLength * yCnt + fixSpace) * 0.5f;
                computY = (surWidth - mWidth * xCnt + fixSpace) * 0.5f;

                Vector3 mainPos = multiSky.transform.localPosition;
                mainPos.z -= mainWidth * 0.5f + computY;

                for (int i = 0; i < xCnt; i++)
                {
                    mainPos.x = mainLength * 0.5f + computX;
                    for (int j = 0; j < yCnt; j++)
                    {
                        // Ring test: first row or column, or last row or column when that count
                        // exceeds two, so a 2-wide grid stays open on its far side and the
                        // interior reaches the edge there.
                        if (i == 0 || j == 0 || (xCnt > 2 && i == xCnt - 1) || (yCnt > 2 && j == yCnt - 1))
                        {
                            GameObject newMainObj = Instantiate(mainObj, multiSky.transform);
                            newMainObj.transform.localPosition = mainPos;

                            if (isStyle)
                            {
                                if (j == 0 || (j == yCnt - 1 && yCnt > 2))
                                {
                                    if (i < xCnt - 1)
                                    {
                                        Transform downFill = SplicingStyleTemplate(multiSky.StyleFillObj, multiSky.StyleEndFillObj, multiSky.FillObj, mainLength, fixSpace);
                                        if (downFill)
                                        {
                                            downFill.transform.SetParent(multiSky.transform);
                                            downFill.transform.localPosition = mainPos + new Vector3(0.0f, 0.0f, -(mainWidth + fixSpace) * 0.5f);
                                        }
                                    }
                                }
                                if (i == 0 || (i == xCnt - 1 && xCnt > 2))
                                {
                                    if (j < yCnt - 1)
                                    {
                                        Transform rightFill = SplicingStyleTemplate(multiSky.StyleFillObj, multiSky.StyleEndFillObj, multiSky.FillObj, mainWidth, fixSpace);
                                        if (rightFill)
                                        {
                                            rightFill.transform.SetParent(multiSky.transform);
                                            rightFill.transform.localRotation = Quaternion.Euler(0, 90, 0);
                                            rightFill.transform.localPosition = mainPos + new Vector3((mainLength + fixSpace) * 0.5f, 0.0f, 0.0f);
                                        }
                                    }
                                }
                            }
                        }
                        mainPos.x += mLength;
                    }
                    mainPos.z -= mWidth;
                }

                if ((yCnt >= 2 && xCnt > 1) || (xCnt >= 2 && yCnt > 1))
                {
                    int wNum = yCnt == 2 ? 1 : 2;
                    int hNum = xCnt == 2 ? 1 : 2;
                    float templateLength = surLength - computX * 2 - wNum * mainLength;
                    float templateWidth = surWidth - computY * 2 - hNum * mainWidth;
                    // The interior is one plain or styled fill area anchored just inside the first
                    // ring row and column, sized by subtracting the margins and the bordering ring
                    // pieces.
                    GameObject templateObj = NewFillEmptyArea(templateLength, templateWidth, multiSky, 0, isStyle);
                    mainPos = multiSky.transform.localPosition;
                    mainPos.x += mainLength + computX;
                    mainPos.z -= mainWidth + computY;
                    if (templateObj)
                    {
                        templateObj.transform.SetParent(multiSky.transform);
                        templateObj.transform.localPosition = mainPos;
                    }
                }
            }
            else if (surLength > mainLength && surWidth > mainWidth)
            {
                computX = (surLength - mainLength) * 0.5f;
                computY = (surWidth - mainWidth) * 0.5f;

                Vector3 mainPos = multiSky.transform.localPosition;
                mainPos.x = mainLength * 0.5f + computX;
                mainPos.z -= mainWidth * 0.5f + computY;

                GameObject newMainObj = Instantiate(mainObj, multiSky.transform);
                newMainObj.transform.localPosition = mainPos;
            }
            else
            {
                isSpace = false;
                computX = surLength;
                computY = surWidth;
            }

            if (isSpace)
            {
                FillFourEdge(computX, computY, multiSky, isStyle);
            }
            else
            {
                GameObject upCeil = NewFillEmptyArea(computX, computY, multiSky, 0, isStyle);
                if (upCeil)
                {
                    upCeil.transform.SetParent(multiSky.transform);
                    upCeil.transform.localPosition = Vector3.zero;
                }
            }
        }

        /// <summary>
        /// Places two columns of mainObj copies flush with the left and right edges, fills the band
        /// between them with a NewFillEmptyArea, and fills strips above and below over the full
        /// Length. Seams separate pieces within each column in styled mode. Falls back to one
        /// centred column with FillFourEdge margins, then to the whole region as fill.
        /// </summary>
        private void ComputeSort6(MultiSkyProperty multiSky,
                                            GameObject mainObj,
                                            float mainLength,
                                            float mainWidth,
                                            bool isStyle = false)
        {
            float surLength = multiSky.Length;
            float surWidth = multiSky.Width;
            float fixSpace = isStyle ? multiSky.StyleFillWidth - space_off : 0.0f;
            float mLength = mainLength;
            float mWidth = mainWidth + fixSpace;
            float computX = (surLength - mLength) * 0.5f;
            float computY = (surWidth - mWidth) * 0.5f;

            if (surLength > mLength * 2 && surWidth > mWidth)
            {
                // computX becomes the whole band between the columns, not a half margin.
                computX = surLength - mLength * 2;
                int yCnt = (int)(surWidth / mWidth);
                computY = (surWidth - yCnt * mWidth + fixSpace) * 0.5f;

                Vector3 mainPos = multiSky.transform.localPosition;
                mainPos.x = mainLength * 0.5f;
                mainPos.z -= mainWidth * 0.5f + computY;

                for (int i = 0; i < yCnt; i++)
                {
                    GameObject leftMainObj = Instantiate(mainObj, multiSky.transform);
                    leftMainObj.transform.localPosition = mainPos;

                    GameObject upObj = Instantiate(mainObj, multiSky.transform);
                    // A Vector3 built from two arguments leaves z at 0, so this copy stays on the
                    // same row as the left one.
                    upObj.transform.localPosition = mainPos + new Vector3(mainLength + computX, 0.0f);

                    if (isStyle && i < yCnt - 1)
                    {
                        Transform fillObjOne = SplicingStyleTemplate(multiSky.StyleFillObj, multiSky.StyleEndFillObj, multiSky.FillObj, mainLength, fixSpace);
                        if (fillObjOne)
                        {
                            fillObjOne.transform.SetParent(multiSky.transform);
                            fillObjOne.transform.localPosition = mainPos + new Vector3(0.0f, 0.0f, -(mainWidth + fixSpace) * 0.5f);
                        }

                        Transform fillObjTwo = SplicingStyleTemplate(multiSky.StyleFillObj, multiSky.StyleEndFillObj, multiSky.FillObj, mainLength, fixSpace);
                        if (fillObjTwo)
                        {
                            fillObjTwo.transform.SetParent(multiSky.transform);
                            fillObjTwo.transform.localPosition = mainPos + new Vector3(mainLength + computX, 0.0f, -(mainWidth + fixSpace) * 0.5f);
                        }
                    }
                    mainPos.z -= mWidth;
                }

                // The middle band covers only the columns' height and starts right of the left
                // column.
                GameObject upThing = NewFillEmptyArea(computX, surWidth - (computY * 2), multiSky, 0, isStyle);
                if (upThing)
                {
                    upThing.transform.SetParent(multiSky.transform);
                    upThing.transform.localPosition = new Vector3(mainLength, 0.0f, -computY);
                }
                GameObject leftObj = NewFillEmptyArea(surLength, computY, multiSky, 2, isStyle);
                if (leftObj)
                {
                    leftObj.transform.SetParent(multiSky.transform);
                    leftObj.transform.localPosition = Vector3.zero;
                }
                GameObject rightObj = NewFillEmptyArea(surLength, computY, multiSky, 3, isStyle);
                if (rightObj)
                {
                    rightObj.transform.SetParent(multiSky.transform);
                    rightObj.transform.localPosition = new Vector3(0.0f, 0.0f, -(surWidth - computY));
                }
            }
            else if (surLength > mainLength && surWidth > mainWidth)
            {
                computX = (surLength - mLength) * 0.5f;
                int yCnt = (int)(surWidth / mWidth);
                computY = (surWidth - yCnt * mWidth + fixSpace) * 0.5f;

                Vector3 mainPos = multiSky.transform.localPosition;
                mainPos.x = mainLength * 0.5f + computX;
                mainPos.z -= mainWidth * 0.5f + computY;

                for (int i = 0; i < yCnt; i++)
                {
                    GameObject newMainObj = Instantiate(mainObj, multiSky.transform);
                    newMainObj.transform.localPosition = mainPos;
                    if (isStyle && i < yCnt - 1)
                    {
                        Transform fillObj = SplicingStyleTemplate(multiSky.StyleFillObj, multiSky.StyleEndFillObj, multiSky.FillObj, mainLength, fixSpace);
                        if (fillObj)
                        {
                            fillObj.transform.SetParent(multiSky.transform);
                            fillObj.transform.localPosition = mainPos + new Vector3(0.0f, 0.0f, -(mainWidth + fixSpace) * 0.5f);
                        }
                    }
                    mainPos.z -= mWidth;
                }

                FillFourEdge(computX, computY, multiSky, isStyle);
            }
            else
            {
                computX = surLength;
                computY = surWidth;
                GameObject upCeil = NewFillEmptyArea(computX, computY, multiSky, 0, isStyle);
                if (upCeil)
                {
                    upCeil.transform.SetParent(multiSky.transform);
                    upCeil.transform.localPosition = Vector3.zero;
                }
            }
        }

        /// <summary>
        /// Places two rows of mainObj copies flush with the top and bottom edges, fills the band
        /// between them with a NewFillEmptyArea, and fills left and right margins over the full
        /// Width. Seams separate pieces within each row in styled mode. Falls back to one centred
        /// row with FillFourEdge margins, then to the whole region as fill.
        /// </summary>
        private void ComputeSort7(MultiSkyProperty multiSky,
                                            GameObject mainObj,
                                            float mainLength,
                                            float mainWidth,
                                            bool isStyle = false)
        {
            float surLength = multiSky.Length;
            float surWidth = multiSky.Width;
            float fixSpace = isStyle ? multiSky.StyleFillWidth - space_off : 0.0f;
            float mLength = mainLength + fixSpace;
            float mWidth = mainWidth;
            float computX = (surLength - mLength) * 0.5f;
            float computY = (surWidth - mWidth) * 0.5f;

            if (surWidth > mWidth * 2 && surLength > mLength)
            {
                // computY becomes the whole band between the two rows, and the bottom row sits
                // mainWidth + computY below the top one.
                computY = surWidth - mWidth * 2;
                int xCnt = (int)(surLength / mLength);
                computX = (surLength - xCnt * mLength + fixSpace) * 0.5f;

                Vector3 mainPos = multiSky.transform.localPosition;
                mainPos.x = mainLength * 0.5f + computX;
                mainPos.z -= mainWidth * 0.5f;

                for (int i = 0; i < xCnt; i++)
                {
                    GameObject topObj = Instantiate(mainObj, multiSky.transform);
                    topObj.transform.localPosition = mainPos;

                    GameObject downObj = Instantiate(mainObj, multiSky.transform);
                    downObj.transform.localPosition = mainPos + new Vector3(0.0f, 0.0f, -(mainWidth + computY));

                    if (isStyle && i < xCnt - 1)
                    {
                        Transform fillObjOne = SplicingStyleTemplate(multiSky.StyleFillObj, multiSky.StyleEndFillObj, multiSky.FillObj, mainWidth, fixSpace);
                        if (fillObjOne)
                        {
                            fillObjOne.transform.SetParent(multiSky.transform);
                            fillObjOne.transform.localRotation = Quaternion.Euler(0, 90, 0);
                            fillObjOne.transform.localPosition = mainPos + new Vector3((mainLength + fixSpace) * 0.5f, 0.0f, 0.0f);
                        }

                        Transform fillObjTwo = SplicingStyleTemplate(multiSky.StyleFillObj, multiSky.StyleEndFillObj, multiSky.FillObj, mainWidth, fixSpace);
                        if (fillObjTwo)
                        {
                            fillObjTwo.transform.SetParent(multiSky.transform);
                            fillObjTwo.transform.localRotation = Quaternion.Euler(0, 90, 0);
                            fillObjTwo.transform.localPosition = mainPos + new Vector3((mainLength + fixSpace) * 0.5f, 0.0f, -(mainWidth + computY));
                        }
                    }
                    mainPos.x += mLength;
                }

                // The band starts at the bottom edge of the top row and spans only the rows'
                // extent along x.
                GameObject leftThing = NewFillEmptyArea(surLength - computX * 2, computY, multiSky, 0, isStyle);
                if (leftThing)
                {
                    leftThing.transform.SetParent(multiSky.transform);
                    leftThing.transform.localPosition = new Vector3(computX, 0.0f, -mainWidth);
                }

                GameObject upThing = NewFillEmptyArea(computX, surWidth, multiSky, 0, isStyle);
                if (upThing)
                {
                    upThing.transform.SetParent(multiSky.transform);
                    upThing.transform.localPosition = Vector3.zero;
                }

                GameObject downThing = NewFillEmptyArea(computX, surWidth, multiSky, 1, isStyle);
                if (downThing)
                {
                    downThing.transform.SetParent(multiSky.transform);
                    downThing.transform.localPosition = new Vector3(surLength - computX, 0.0f, 0.0f);
                }
            }
            else if (surLength > mainLength && surWidth > mainWidth)
            {
                computY = (surWidth - mWidth) * 0.5f;
                int xCnt = (int)(surLength / mLength);
                computX = (surLength - xCnt * mLength + fixSpace) * 0.5f;

                Vector3 mainPos = multiSky.transform.localPosition;
                mainPos.x = mainLength * 0.5f + computX;
                mainPos.z -= mainWidth * 0.5f + computY;

                for (int i = 0; i < xCnt; i++)
                {
                    GameObject newMainObj = Instantiate(mainObj, multiSky.transform);
                    newMainObj.transform.localPosition = mainPos;
                    if (isStyle && i < xCnt - 1)
                    {
                        Transform fillObj = SplicingStyleTemplate(multiSky.StyleFillObj, multiSky.StyleEndFillObj, multiSky.FillObj, mainWidth, fixSpace);
                        if (fillObj)
                        {
                            fillObj.transform.SetParent(multiSky.transform);
                            fillObj.transform.localRotation = Quaternion.Euler(0, 90, 0);
                            fillObj.transform.localPosition = mainPos + new Vector3((mainLength + fixSpace) * 0.5f, 0.0f, 0.0f);
                        }
                    }
                    mainPos.x += mLength;
                }

                FillFourEdge(computX, computY, multiSky, isStyle);
            }
            else
            {
                computX = surLength;
                computY = surWidth;
                GameObject upCeil = NewFillEmptyArea(computX, computY, multiSky, 0, isStyle);
                if (upCeil)
                {
                    upCeil.transform.SetParent(multiSky.transform);
                    upCeil.transform.localPosition = Vector3.zero;
                }
            }
        }

        /// <summary>
        /// Fills the whole region with one NewFillEmptyArea, plain or styled, placed at the
        /// region's top-left corner.
        /// </summary>
        private void ComputeSort8(MultiSkyProperty multiSky, bool isStyle = false)
        {
            float surLength = multiSky.Length;
            float surWidth = multiSky.Width;
            GameObject upCeil = NewFillEmptyArea(surLength, surWidth, multiSky, 0, isStyle);
            if (upCeil)
            {
                upCeil.transform.SetParent(multiSky.transform);
                upCeil.transform.localPosition = Vector3.zero;
            }
        }

        /// <summary>
        /// Adds fill strips edgeSpace thick outside the region. Left and right strips are Width
        /// plus both strip thicknesses tall, so they also cover the outer corners; top and bottom
        /// strips span only Length. Side strips are skipped when edgeSpace is 0.001 or less, and
        /// top and bottom ones when Length is. Each strip is thickened by space_off.
        /// </summary>
        private void CreateEdgeSpace(float edgeSpace, MultiSkyProperty multiSky)
        {
            Vector3 SpaceOff = multiSky.transform.localPosition;
            // sur_x and sur_y include both outer strips; sur_x less both strips is just Length
            // again.
            float sur_x = multiSky.Length + edgeSpace * 2;
            float sur_y = multiSky.Width + edgeSpace * 2;

            if (edgeSpace > 0.001f)
            {
                // left
                GameObject fill_left = GameObject.Instantiate<GameObject>(multiSky.FillObj);
                fill_left.transform.SetParent(multiSky.transform);
                Vector2 orgScale_left = new Vector2(fill_left.transform.localScale.x, fill_left.transform.localScale.z);
                fill_left.transform.localScale = new Vector3(edgeSpace + space_off, 1.0f, sur_y);
                ChangeFillMaterialTexture(fill_left.transform, orgScale_left, new Vector2(edgeSpace + space_off, sur_y));
                // Centred half a strip outside the left edge and halfway down the region.
                fill_left.transform.localPosition = SpaceOff + new Vector3(-edgeSpace * 0.5f, 0.0f, -multiSky.Width * 0.5f);
            }

            if (edgeSpace > 0.001f)
            {
                // right
                GameObject fill_right = GameObject.Instantiate<GameObject>(multiSky.FillObj);
                fill_right.transform.SetParent(multiSky.transform);
                Vector2 orgScale_right = new Vector2(fill_right.transform.localScale.x, fill_right.transform.localScale.z);
                fill_right.transform.localScale = new Vector3(edgeSpace + space_off, 1.0f, sur_y);
                ChangeFillMaterialTexture(fill_right.transform, orgScale_right, new Vector2(edgeSpace + space_off, sur_y));
                // Centred half a strip past the region's right end.
                fill_right.transform.localPosition = SpaceOff + new Vector3(multiSky.Length + edgeSpace * 0.5f, 0.0f, -multiSky.Width * 0.5f);
            }

            if (sur_x - edgeSpace * 2 > 0.001f)
            {
                // up
                GameObject fill_up = GameObject.Instantiate<GameObject>(multiSky.FillObj);
                fill_up.transform.SetParent(multiSky.transform);
                Vector2 orig_up = new Vector2(fill_up.transform.localScale.x, fill_up.transform.localScale.z);
                fill_up.transform.localScale = new Vector3(sur_x - edgeSpace * 2, 1.0f, edgeSpace + space_off);
                ChangeFillMaterialTexture(fill_up.transform, orig_up, new Vector2(sur_x - edgeSpace * 2, edgeSpace + space_off));
                // The top strip is centred edgeSpace / 2 above the region's top edge, at positive
                // z.
                fill_up.transform.localPosition = SpaceOff + new Vector3(multiSky.Length * 0.5f, 0.0f, edgeSpace * 0.5f);
            }

            if (sur_x - edgeSpace * 2 > 0.001f)
            {
                // down
                GameObject fill_down = GameObject.Instantiate<GameObject>(multiSky.FillObj);
                fill_down.transform.SetParent(multiSky.transform);
                Vector2 orig_down = new Vector2(fill_down.transform.localScale.x, fill_down.transform.localScale.z);
                fill_down.transform.localScale = new Vector3(sur_x - edgeSpace * 2, 1.0f, edgeSpace + space_off);
                ChangeFillMaterialTexture(fill_down.transform, orig_down, new Vector2(sur_x - edgeSpace * 2, edgeSpace + space_off));
                // The bottom strip is centred edgeSpace / 2 below the region's far edge.
                fill_down.transform.localPosition = SpaceOff + new Vector3(multiSky.Length * 0.5f, 0.0f, -multiSky.Width - edgeSpace * 0.5f);
            }
        }

        /// <summary>
        /// Builds one seam of total length along local x, fixSpace thick, centred at its
        /// container's origin. When length exceeds two fixSpace, a stretched styleFill sits between
        /// two styleEndFill caps; when length is between one and two fixSpace, one cap sits in the
        /// middle with plain fill on both sides; shorter lengths give null. The container is named
        /// "StyleNode(Clone)" and created at the scene root for the caller to parent.
        /// </summary>
        private Transform SplicingStyleTemplate(GameObject styleFill, GameObject styleEndFill, GameObject fill, float length, float fixSpace)
        {
            // computX is the length left for the middle piece once both caps are taken off.
            float computX = length - fixSpace * 2;
            if (computX > 0.0f)
            {
                GameObject tmpObj = new GameObject("StyleNode(Clone)");
                tmpObj.transform.localPosition = Vector3.zero;

                GameObject downLeftFill = GameObject.Instantiate<GameObject>(styleFill);
                downLeftFill.transform.SetParent(tmpObj.transform);
                // When the style piece has a LayoutDecProperty, its Height is set to the middle
                // length and ComputePut is called, and the piece is placed at the middle span's
                // left end; otherwise it is stretched along x and centred.
                LayoutDecProperty tmpComp = downLeftFill.GetComponent<LayoutDecProperty>();

                if (tmpComp)
                {
                    tmpComp.Height = computX;
                    tmpComp.ComputePut();
                    downLeftFill.transform.localPosition = new Vector3(-computX * 0.5f, 0.0f, 0.0f);
                }
                else
                {
                    downLeftFill.transform.localScale = new Vector3(computX, downLeftFill.transform.localScale.y, downLeftFill.transform.localScale.z);
                    downLeftFill.transform.localPosition = Vector3.zero;
                }

                GameObject downLeftCorner = GameObject.Instantiate<GameObject>(styleEndFill);
                downLeftCorner.transform.SetParent(tmpObj.transform);
                // Caps sit half a cap beyond each end of the middle span. Example: length 3,
                // fixSpace 0.5 give a middle of 2 and caps centred at -1.25 and 1.25, so a cap 0.5
                // wide ends at -1.5 and 1.5.
                downLeftCorner.transform.localPosition = new Vector3(-(computX + fixSpace) * 0.5f, 0.0f, 0.0f);

                GameObject downRightCorner = GameObject.Instantiate<GameObject>(styleEndFill);
                downRightCorner.transform.SetParent(tmpObj.transform);
                downRightCorner.transform.localPosition = new Vector3((computX + fixSpace) * 0.5f, 0.0f, 0.0f);

                return tmpObj.transform;
            }
            else if (length >= fixSpace)
            {
                // Each plain side piece takes half of what the middle cap leaves. Example: length
                // 0.8, fixSpace 0.5 give pieces 0.15 long centred at -0.325 and 0.325, spanning
                // -0.4 to 0.4.
                float tmpLength = (length - fixSpace) * 0.5f;
                GameObject tmpObj = new GameObject("StyleNode(Clone)");
                tmpObj.transform.localPosition = Vector3.zero;
                GameObject middleCorner = GameObject.Instantiate<GameObject>(styleEndFill);
                middleCorner.transform.SetParent(tmpObj.transform);
                middleCorner.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

                GameObject leftFill = GameObject.Instantiate<GameObject>(fill);
                leftFill.transform.SetParent(tmpObj.transform);
                Vector2 ds_d = new Vector2(leftFill.transform.localScale.x, leftFill.transform.localScale.z);
                leftFill.transform.localScale = new Vector3(tmpLength, 1.0f, fixSpace + space_off);
                ChangeFillMaterialTexture(leftFill.transform, ds_d, new Vector2(tmpLength, fixSpace + space_off));
                leftFill.transform.localPosition = new Vector3(-(tmpLength + fixSpace) * 0.5f, 0.0f, 0.0f);

                GameObject rightFill = GameObject.Instantiate<GameObject>(fill);
                rightFill.transform.SetParent(tmpObj.transform);
                Vector2 ds_u = new Vector2(rightFill.transform.localScale.x, rightFill.transform.localScale.z);
                rightFill.transform.localScale = new Vector3(tmpLength, 1.0f, fixSpace + space_off);
                ChangeFillMaterialTexture(rightFill.transform, ds_u, new Vector2(tmpLength, fixSpace + space_off));
                rightFill.transform.localPosition = new Vector3((tmpLength + fixSpace) * 0.5f, 0.0f, 0.0f);

                return tmpObj.transform;
            }

            // Shorter than one cap: no seam is built, and callers check for null before parenting.
            return null;
        }

        /// <summary>
        /// Fills the margins around a centred layout: left and right strips xSpace wide over the
        /// full Width (dir 0 and 1), then top and bottom strips ySpace thick spanning only the
        /// length between them (dir 2 and 3). Zero or negative spaces skip their strips, and top
        /// and bottom also need more than 0.001 of length between the side strips.
        /// </summary>
        private void FillFourEdge(float xSpace, float ySpace, MultiSkyProperty multiSky, bool isStyle = false)
        {
            if (xSpace > 0)
            {
                GameObject leftThing = NewFillEmptyArea(xSpace, multiSky.Width, multiSky, 0, isStyle);
                leftThing.transform.SetParent(multiSky.transform);
                // Positions add the parent's own local position to the corner offset, like the
                // other strips built here.
                leftThing.transform.localPosition = multiSky.transform.localPosition;

                GameObject rightThing = NewFillEmptyArea(xSpace, multiSky.Width, multiSky, 1, isStyle);
                rightThing.transform.SetParent(multiSky.transform);
                rightThing.transform.localPosition = multiSky.transform.localPosition + new Vector3(multiSky.Length - xSpace, 0.0f, 0.0f);
            }

            if (ySpace > 0)
            {
                if (multiSky.Length - xSpace * 2 > 0.001f)
                {
                    GameObject upThing = NewFillEmptyArea(multiSky.Length - xSpace * 2, ySpace, multiSky, 2, isStyle);
                    upThing.transform.SetParent(multiSky.transform);
                    upThing.transform.localPosition = multiSky.transform.localPosition + new Vector3(xSpace, 0.0f, 0.0f);
                }

                if (multiSky.Length - xSpace * 2 > 0.001f)
                {
                    GameObject downThing = NewFillEmptyArea(multiSky.Length - xSpace * 2, ySpace, multiSky, 3, isStyle);
                    downThing.transform.SetParent(multiSky.transform);
                    // The bottom strip's top edge sits ySpace above the region's far edge.
                    downThing.transform.localPosition = multiSky.transform.localPosition + new Vector3(xSpace, 0.0f, -(multiSky.Width - ySpace));
                }

            }
        }

        /// <summary>
        /// Returns a container named by dir holding fill for a totalLength by totalWidth area with
        /// its top-left corner at the origin. Styled mode needs both style templates and cuts the
        /// area into stripes StyleFillWidth less space_off wide, alternating seam and plain
        /// stripes, with the remainder split into two plain end pieces; dir 0 and 1 stack stripes
        /// along x, dir 2 and 3 along z. Otherwise one stretched FillObj covers the area.
        /// </summary>
        private GameObject NewFillEmptyArea(float totalLength, float totalWidth, MultiSkyProperty multiSky, int dir, bool isStyle = false)
        {
            string spaceName = string.Empty;
            // For dir 0 to 3 the name ends in "(Clone)", so ClearCloneObj removes the container on
            // the next run; other values get no such suffix.
            switch (dir)
            {
                case 0:
                    spaceName = "Left(Clone)";
                    break;
                case 1:
                    spaceName = "Right(Clone)";
                    break;
                case 2:
                    spaceName = "Up(Clone)";
                    break;
                case 3:
                    spaceName = "Down(Clone)";
                    break;
            }
            GameObject template = new GameObject(spaceName);
            template.transform.localPosition = Vector3.zero;

            GameObject fillObj = multiSky.FillObj;
            GameObject style_fillObj = multiSky.StyleFillObj;
            GameObject style_endFillObj = multiSky.StyleEndFillObj;
            // Stripe width, the same as the seam thickness fixSpace used by the layouts.
            float styleFillLength = multiSky.StyleFillWidth - space_off;
            float processCutX = 0.0f;
            float processCutY = 0.0f;
            if (isStyle && multiSky.StyleFillObj != null && multiSky.StyleEndFillObj != null)
            {
                multiSky.StyleFillObj.SetActive(true);
                multiSky.StyleEndFillObj.SetActive(true);
                if (dir == 0 || dir == 1)
                {
                    processCutY = 0;
                    // The stripe count is made odd when it is 2 or more, so the alternation starts
                    // and ends with a seam stripe. Example: totalLength 2, stripe 0.5 give 4, cut
                    // to 3, with end pieces (2 - 1.5) / 2 = 0.25 long and stripe centres at 0.5,
                    // 1.0 and 1.5.
                    int cntTmp = (int)(totalLength / styleFillLength);
                    if (cntTmp % 2 == 0 && cntTmp > 1)
                    {
                        cntTmp -= 1;
                    }
                    // A count of 0 leaves only the two end pieces, each half the area.
                    processCutX = (totalLength - cntTmp * styleFillLength) * 0.5f;

                    Vector3 tmpPos = template.transform.localPosition;
                    tmpPos.x += styleFillLength * 0.5f + processCutX;
                    tmpPos.z -= totalWidth * 0.5f;

                    GameObject upFill = GameObject.Instantiate<GameObject>(fillObj, template.transform);
                    Vector2 upFillOrgTexture = new Vector2(upFill.transform.localScale.x, upFill.transform.localScale.z);
                    // The left end piece covers processCutX plus the space_off overlap and runs
                    // the full area height.
                    ChangeFillMaterialTexture(upFill.transform, upFillOrgTexture, new Vector2(processCutX + space_off, totalWidth + space_off));
                    upFill.transform.localScale = new Vector3(processCutX + space_off, 1.0f, totalWidth + space_off);
                    upFill.transform.localPosition = new Vector3(processCutX * 0.5f, 0.0f, tmpPos.z);

                    for (int i = 0; i < cntTmp; i++)
                    {
                        if (i % 2 == 0)
                        {
                            // Even stripes get a seam as long as the area is tall, turned to stand
                            // across the strip; odd stripes get plain fill.
                            Transform fillStyleObj = SplicingStyleTemplate(style_fillObj, style_endFillObj, fillObj, totalWidth, styleFillLength);
                            if (fillStyleObj)
                            {
                                fillStyleObj.transform.SetParent(template.transform);
                                fillStyleObj.transform.localRotation = Quaternion.Euler(0, 90, 0);
                                fillStyleObj.transform.localPosition = tmpPos;
                            }
                            else
                            {
                                GameObject fillOjb = GameObject.Instantiate<GameObject>(fillObj);
                                fillOjb.transform.SetParent(template.transform);
                                Vector2 orgScale = new Vector2(fillOjb.transform.localScale.x, fillOjb.transform.localScale.z);
                                fillOjb.transform.localScale = new Vector3(totalWidth, fillOjb.transform.localScale.y, styleFillLength + space_off);
                                ChangeFillMaterialTexture(fillOjb.transform, orgScale, new Vector2(totalWidth, styleFillLength + space_off));
                                fillOjb.transform.localRotation = Quaternion.Euler(0, 90, 0);
                                fillOjb.transform.localPosition = tmpPos;
                            }
                        }
                        else
                        {
                            GameObject fillOjb = GameObject.Instantiate<GameObject>(fillObj);
                            fillOjb.transform.SetParent(template.transform);
                            Vector2 orgScale = new Vector2(fillOjb.transform.localScale.x, fillOjb.transform.localScale.z);
                            fillOjb.transform.localScale = new Vector3(totalWidth, fillOjb.transform.localScale.y, styleFillLength + space_off);
                            ChangeFillMaterialTexture(fillOjb.transform, orgScale, new Vector2(totalWidth, styleFillLength + space_off));
                            fillOjb.transform.localRotation = Quaternion.Euler(0, 90, 0);
                            fillOjb.transform.localPosition = tmpPos;
                        }

                        tmpPos.x += styleFillLength;
                    }

                    GameObject downFill = GameObject.Instantiate<GameObject>(fillObj, template.transform);
                    Vector2 downFillOrgTexture = new Vector2(downFill.transform.localScale.x, downFill.transform.localScale.z);
                    ChangeFillMaterialTexture(downFill.transform, downFillOrgTexture, new Vector2(processCutX + space_off, totalWidth + space_off));
                    downFill.transform.localScale = new Vector3(processCutX + space_off, 1.0f, totalWidth + space_off);
                    // The right end piece mirrors the left one, centred half its length before the
                    // area's far end.
                    downFill.transform.localPosition = new Vector3(totalLength - processCutX * 0.5f, 0.0f, tmpPos.z);
                }
                else if (dir == 2 || dir == 3)
                {
                    processCutX = 0.0f;
                    int cntTmp = (int)(totalWidth / styleFillLength);
                    if (cntTmp % 2 == 0 && cntTmp > 1)
                    {
                        cntTmp -= 1;
                    }
                    // Same odd-count rule as above, applied down the area's height.
                    processCutY = (totalWidth - cntTmp * styleFillLength) * 0.5f;

                    Vector3 tmpPos = template.transform.localPosition;
                    tmpPos.x += totalLength * 0.5f;
                    tmpPos.z -= styleFillLength * 0.5f + processCutY;

                    GameObject upFill = GameObject.Instantiate<GameObject>(fillObj, template.transform);
                    Vector2 upFillOrgTexture = new Vector2(upFill.transform.localScale.x, upFill.transform.localScale.z);
                    ChangeFillMaterialTexture(upFill.transform, upFillOrgTexture, new Vector2(totalLength + space_off, processCutY + space_off));
                    upFill.transform.localScale = new Vector3(totalLength + space_off, 1.0f, processCutY + space_off);
                    upFill.transform.localPosition = new Vector3(tmpPos.x, 0.0f, -processCutY * 0.5f);

                    for (int i = 0; i < cntTmp; i++)
                    {
                        if (i % 2 == 0)
                        {
                            // Even stripes here run along x, so the seam needs no rotation.
                            Transform fillStyleObj = SplicingStyleTemplate(style_fillObj, style_endFillObj, fillObj, totalLength, styleFillLength);
                            if (fillStyleObj)
                            {
                                fillStyleObj.transform.SetParent(template.transform);
                                fillStyleObj.transform.localPosition = tmpPos;
                            }
                            else
                            {
                                GameObject fillOjb = GameObject.Instantiate<GameObject>(fillObj);
                                fillOjb.transform.SetParent(template.transform);
                                Vector2 orgScale = new Vector2(fillOjb.transform.localScale.x, fillOjb.transform.localScale.z);
                                fillOjb.transform.localScale = new Vector3(totalLength, fillOjb.transform.localScale.y, styleFillLength + space_off);
                                ChangeFillMaterialTexture(fillOjb.transform, orgScale, new Vector2(totalLength, styleFillLength + space_off));
                                fillOjb.transform.localPosition = tmpPos;
                            }
                        }
                        else
                        {
                            GameObject fillOjb = GameObject.Instantiate<GameObject>(fillObj);
                            fillOjb.transform.SetParent(template.transform);
                            Vector2 orgScale = new Vector2(fillOjb.transform.localScale.x, fillOjb.transform.localScale.z);
                            fillOjb.transform.localScale = new Vector3(totalLength, fillOjb.transform.localScale.y, styleFillLength + space_off);
                            ChangeFillMaterialTexture(fillOjb.transform, orgScale, new Vector2(totalLength, styleFillLength + space_off));
                            fillOjb.transform.localPosition = tmpPos;
                        }

                        tmpPos.z -= styleFillLength;
                    }

                    GameObject downFill = GameObject.Instantiate<GameObject>(fillObj, template.transform);
                    Vector2 downFillOrgTexture = new Vector2(downFill.transform.localScale.x, downFill.transform.localScale.z);
                    ChangeFillMaterialTexture(downFill.transform, downFillOrgTexture, new Vector2(totalLength + space_off, processCutY + space_off));
                    downFill.transform.localScale = new Vector3(totalLength + space_off, 1.0f, processCutY + space_off);
                    // The bottom end piece is centred half its height above the area's far edge.
                    downFill.transform.localPosition = new Vector3(tmpPos.x, 0.0f, -(totalWidth - processCutY * 0.5f));
                }
                // Both style templates end inactive on return, whatever their state on entry.
                multiSky.StyleFillObj.SetActive(false);
                multiSky.StyleEndFillObj.SetActive(false);
            }
            else
            {
                // Unstyled: one FillObj stretched over the whole area, centred on it, with the
                // space_off overlap on each axis.
                GameObject fill_up = GameObject.Instantiate<GameObject>(fillObj, template.transform);
                Vector2 upFillOrgTexture = new Vector2(fill_up.transform.localScale.x, fill_up.transform.localScale.z);
                ChangeFillMaterialTexture(fill_up.transform, upFillOrgTexture, new Vector2(totalLength + space_off, totalWidth + space_off));
                fill_up.transform.localScale = new Vector3(totalLength + space_off, 1.0f, totalWidth + space_off);
                fill_up.transform.localPosition = new Vector3(totalLength * 0.5f, 0.0f, -totalWidth * 0.5f);
            }

            return template;
        }

        /// <summary>
        /// Keeps a fill texture's density per unit length when the piece is rescaled: for each
        /// material on the transform and its children with the "Use_Detail" keyword, the x and y of
        /// "_Tiling" are divided by the old x and z scale and multiplied by the new one, keeping z
        /// and w. The old scale components must be non-zero.
        /// </summary>
        private void ChangeFillMaterialTexture(Transform trans, Vector2 orgSacle, Vector2 scale_xz)
        {
            MeshRenderer[] detailComs = trans.GetComponentsInChildren<MeshRenderer>();
            for (int meshNumber = 0; meshNumber < detailComs.Length; meshNumber++)
            {
                // Renderer.materials hands back per-renderer material instances, so changes here
                // apply to this piece and not to the shared material asset.
                int length = detailComs[meshNumber].materials.Length;
                for (int materialNumber = 0; materialNumber < length; materialNumber++)
                {
                    Material m = detailComs[meshNumber].materials[materialNumber];
                    if (m.IsKeywordEnabled("Use_Detail"))
                    {
                        Vector4 origin_ds = m.GetVector("_Tiling");
                        // Tiling per unit of scale. Example: tiling 2 at an old scale of 1 and a
                        // new scale of 3 becomes 6, keeping two repeats per unit.
                        Vector2 origin_dir = new Vector2(origin_ds.x / orgSacle.x, origin_ds.y / orgSacle.y);
                        m.SetVector("_Tiling", new Vector4(origin_dir.x * scale_xz.x, origin_dir.y * scale_xz.y, origin_ds.z, origin_ds.w));
                    }
                }
            }
        }

        /// <summary>
        /// Tiles ceilObj copies on a grid inside a Length by Width area and covers the leftover
        /// with stretched FillObj pieces. The grid is centred, so leftover is split equally on both
        /// sides; left and right fill strips run the full Width and top and bottom ones run between
        /// them. If not even one tile fits on either axis, one fill piece covers the whole area.
        /// Returns a corner-anchored "template(Clone)" container, or null when inputs are missing
        /// or sizes are not positive.
        /// </summary>
        private GameObject CreateModeByArea(float Length, float Width, GameObject ceilObj, float ceilLength, float ceilWidth, GameObject fillObj)
        {
            if (ceilObj == null || fillObj == null || ceilLength <= 0.0f || ceilWidth <= 0.0f)
            {
                return null;
            }

            // Counts are truncated, so the offsets are half of what the tiles leave over. Example:
            // Length 5, ceilLength 2 give xCnt 2 and off_x 0.5; Width 3, ceilWidth 1 give yCnt 3
            // and off_y 0, so only the side strips are built.
            int xCnt = (int)(Length / ceilLength);
            int yCnt = (int)(Width / ceilWidth);
            float off_x = (Length - xCnt * ceilLength) * 0.5f;
            float off_y = (Width - yCnt * ceilWidth) * 0.5f;

            GameObject template = new GameObject("template(Clone)");
            template.transform.localPosition = Vector3.zero;

            Vector3 tmpPos = template.transform.localPosition;
            tmpPos.x = ceilLength * 0.5f + off_x;
            tmpPos.z -= ceilWidth * 0.5f + off_y;

            // Rows go down z and tiles across x, each copy placed by its centre; with either count
            // at 0 no copy is made.
            for (int i = 0; i < yCnt; i++)
            {
                tmpPos.x = ceilLength * 0.5f + off_x;
                for (int j = 0; j < xCnt; j++)
                {
                    GameObject tmpObj = Instantiate(ceilObj, template.transform);
                    tmpObj.transform.localPosition = tmpPos;
                    tmpPos.x += ceilLength;
                }
                tmpPos.z -= ceilWidth;
            }

            if (yCnt > 0 && xCnt > 0)
            {
                // Side strips are built only when there is horizontal leftover, each off_x wide
                // over the full Width.
                if (off_x > 0)
                {
                    GameObject upFillObj = Instantiate(fillObj, template.transform);
                    Vector2 upFillObjOrgTexture = new Vector2(upFillObj.transform.localScale.x, upFillObj.transform.localScale.z);
                    upFillObj.transform.localScale = new Vector3(off_x, 1.0f, Width);
                    ChangeFillMaterialTexture(upFillObj.transform, upFillObjOrgTexture, new Vector2(off_x, Width));
                    upFillObj.transform.localPosition = new Vector3(off_x * 0.5f, 0.0f, -Width * 0.5f);

                    GameObject downFillObj = Instantiate(fillObj, template.transform);
                    Vector2 downFillObjOrgTexture = new Vector2(downFillObj.transform.localScale.x, downFillObj.transform.localScale.z);
                    downFillObj.transform.localScale = new Vector3(off_x, 1.0f, Width);
                    ChangeFillMaterialTexture(downFillObj.transform, downFillObjOrgTexture, new Vector2(off_x, Width));
                    downFillObj.transform.localPosition = new Vector3(Length - off_x * 0.5f, 0.0f, -Width * 0.5f);
                }
                // Top and bottom strips span only the tiled length between the side strips.
                if (off_y > 0)
                {
                    GameObject upFillObj = Instantiate(fillObj, template.transform);
                    Vector2 upFillObjOrgTexture = new Vector2(upFillObj.transform.localScale.x, upFillObj.transform.localScale.z);
                    upFillObj.transform.localScale = new Vector3(Length - off_x * 2, 1.0f, off_y);
                    ChangeFillMaterialTexture(upFillObj.transform, upFillObjOrgTexture, new Vector2(Length - off_x * 2, off_y));
                    upFillObj.transform.localPosition = new Vector3(Length * 0.5f, 0.0f, -off_y * 0.5f);

                    GameObject downFillObj = Instantiate(fillObj, template.transform);
                    Vector2 downFillObjOrgTexture = new Vector2(downFillObj.transform.localScale.x, downFillObj.transform.localScale.z);
                    downFillObj.transform.localScale = new Vector3(Length - off_x * 2, 1.0f, off_y);
                    ChangeFillMaterialTexture(downFillObj.transform, downFillObjOrgTexture, new Vector2(Length - off_x * 2, off_y));
                    downFillObj.transform.localPosition = new Vector3(Length * 0.5f, 0.0f, -(Width - off_y * 0.5f));
                }
            }
            else
            {
                // No full tile fits on one axis, so a single fill piece covers the whole area.
                GameObject tmpObj = Instantiate(fillObj, template.transform);
                Vector2 orgScale = new Vector2(tmpObj.transform.localScale.x, tmpObj.transform.localScale.z);
                tmpObj.transform.localScale = new Vector3(Length, 1.0f, Width);
                ChangeFillMaterialTexture(tmpObj.transform, orgScale, new Vector2(Length, Width));
                tmpObj.transform.localPosition = new Vector3(Length * 0.5f, 0.0f, -Width * 0.5f);
            }

            return template;
        }

        /// <summary>
        /// True only when the list exists, has at least one entry and every entry's CeilingObj is
        /// set; Unity's overloaded == also counts a destroyed object as null.
        /// </summary>
        private bool IsFullCeilList(List<SecondaryCeil> ceils)
        {
            if (ceils == null || ceils.Count < 1)
            {
                return false;
            }
            for (int i = 0; i < ceils.Count; i++)
            {
                if (ceils[i].CeilingObj == null)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Destroys every direct child whose name ends in "(Clone)", which covers Instantiate
        /// copies and the containers built here; deeper descendants go with their parent.
        /// </summary>
        private void ClearCloneObj(Transform trans)
        {
            // Walks the children from last to first because DestroyImmediate removes a child at
            // once, which would shift the indices of the ones after it.
            for (int i = trans.childCount - 1; i >= 0; i--)
            {
                GameObject tmpObj = trans.GetChild(i).gameObject;
                if (tmpObj.name.EndsWith("(Clone)"))
                {
                    DestroyImmediate(trans.GetChild(i).gameObject);
                }
            }
        }
        #endregion

        #region Unknown
        /// <summary>
        /// Lock object for the double-checked creation in Instance; as a static initializer it is
        /// set before Instance first runs.
        /// </summary>
        private static System.Object m_syncRoot = new System.Object();
#endregion

    }
    //======================================================================
}
