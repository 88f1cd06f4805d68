/*
 * Stages edits to a logic gate element (name, type, number of inputs, input and output negation)
 * in a private snapshot and applies them to the layout only when CommitChanges runs. The
 * constructor snapshots the element into a LogicElementFaker, and every public mutator edits only
 * that snapshot and clears the committed flag. CommitChanges first replaces the element with one
 * built from a matching template when the input count or type changed, or rewires its incoming
 * links when linked slots moved. It then issues rename and inversion commands, rebuilds the
 * snapshot from the resulting element and marks its graphic dirty. Queries read the snapshot, so
 * they reflect staged, uncommitted edits.
 */
using System;
using LorviTor;
using Definitions;
using SELDATRO.Editor;
using System.Collections;
using System.Drawing;
using System.Resources;

namespace NorneRel
{
    /// <summary>
    /// After a commit that replaces the element, _logicElement and LogicElement refer to the
    /// replacement, so a reference taken before the commit may point to an element that has been
    /// deleted from the layout.
    /// </summary>
    public class LogicElementParameterController
    {
        #region members

        /// <summary>
        /// The real element; CommitChanges swaps it for a new one when type or input count change,
        /// so read it through this field or LogicElement instead of caching it.
        /// </summary>
        private IElement _logicElement;
        private LayoutGraphic _layoutGraphic;
        /// <summary>
        /// Set by CanSetName: null after a successful check, otherwise the validation description;
        /// exposed through MessageTextNameCannotBeSet.
        /// </summary>
        private string _errorMessageForNameCannotBeSet;
        /// <summary>
        /// Snapshot of staged edits; rebuilt from the element at the end of every effective
        /// CommitChanges so later comparisons start from the committed state.
        /// </summary>
        private LogicElementFaker _faker;
        /// <summary>
        /// Starts false, so the first CommitChanges runs even without edits; set true after a
        /// commit and reset by every mutator through SetToMustBeCommited, so repeated commits
        /// without edits do nothing.
        /// </summary>
        private bool _changesCommited = false;

        /// <summary>
        /// Shared by all instances; supplies the localized texts returned by the two static
        /// GetHumanReadableText methods.
        /// </summary>
        private static ResourceManager _resources = new ResourceManager(typeof(LogicElementParameterController));

        #endregion members

        #region construction

        public LogicElementParameterController(IElement logicElement,
            LayoutGraphic layoutGraphic)
        {
            this._logicElement = logicElement;
            this._layoutGraphic = layoutGraphic;

            this._faker = new LogicElementFaker(logicElement);
        }

        #endregion construction

        #region public methods


        /// <summary>
        /// Walks from the last slot down, so the left shift done by each removal only moves slots
        /// already visited. CanDeleteInput refuses linked slots and stops removal once a single
        /// input remains. If that leaves one input and none was linked, a second is added back:
        /// four unlinked inputs shrink to one, then AddInput makes two. With [linked, unlinked,
        /// unlinked] both unlinked inputs go and the linked one stays alone.
        /// </summary>
        public void RemoveUnlinkedInPoints()
        {
            bool hasLinkedInputs = false;
            for (int i = MaxInPoints - 1; i >= 0; --i)
            {
                if (IsInputLinked(i) == false)
                {
                    if (CanDeleteInput(i) == true)
                    {
                        RemoveInput(i);
                    }
                }
                else
                {
                    hasLinkedInputs = true;
                }
            }

            if (this._faker.GetNumberOfUsedInPoints() == 1 && hasLinkedInputs == false)
            {
                this.AddInput();
            }
        }

        /// <summary>
        /// (The number of used inputs is the same as the number of logic element inputs)
        /// </summary>
        public int NumberOfUsedInputs
        {
            // Counts used slots in the snapshot, so staged additions and removals are included
            // before they are committed.
            get
            {
                return (int)_faker.GetNumberOfUsedInPoints();
            }
        }

        /// <summary>
        /// checks if the typeToCheck is supported.
        /// </summary>
        public bool IsSupportedElementType(TemplateDefinitions.ElementTypes typeToCheck)
        {
            // Only And, Or and Xor are accepted; every other type returns false.
            if (typeToCheck == TemplateDefinitions.ElementTypes.LogicalAnd ||
                typeToCheck == TemplateDefinitions.ElementTypes.LogicalOr ||
                typeToCheck == TemplateDefinitions.ElementTypes.LogicalXor)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// ResourceManager.GetString picks the text for the current UI culture.
        /// </summary>
        public static string GetHumanReadableTextForNegatedInput()
        {
            return _resources.GetString("InPointIsNegatedForLogicElementController");
        }

        public static string GetHumanReadableTextForLinkedInput()
        {
            return _resources.GetString("InPointIsLinkedForLogicElementController");
        }

        /// <summary>
        /// The snapshot allows negating an input only while that slot is linked.
        /// </summary>
        public bool CanNegateInput(int number)
        {
            return this._faker.CanNegateInPoint(number);
        }

        /// <summary>
        /// Checks if the specified name is valid.
        /// MessageTextNameCannotBeSet will return additional information
        /// </summary>
        public bool CanSetName(string name)
        {
            // The rename command is built only to run Validate; it is never executed here, so the
            // element keeps its name until CommitChanges.
            IComand nameChange = LorviTor.LogicRegistry.LogicComandFactory.CreateRenameElementComand(_logicElement, name);

            ComandResult result = nameChange.Validate();

            if (result.Result == ComandResult.ResultEnum.Ok)
            {
                _errorMessageForNameCannotBeSet = null;
                return true;
            }
            else
            {
                _errorMessageForNameCannotBeSet = result.Description;
                return false;
            }
        }

        public bool CanNegateOutput()
        {
            return this._faker.CanNegateOutPoint();
        }

        public bool IsInputNegated(int number)
        {
            return this._faker.IsInPointNegated(number);
        }

        /// <summary>
        /// Reads the snapshot's linked flag, taken at construction or the last commit; staged edits
        /// never set it, they only shift it when a slot is removed.
        /// </summary>
        public bool IsInputLinked(int number)
        {
            return this._faker.IsInPointLinked(number);
        }

        public bool IsOutputNegated()
        {
            return this._faker.IsOutPointNegated();
        }

        public string GetName()
        {
            return this._faker.GetName();
        }

        public TemplateDefinitions.ElementTypes GetElementType()
        {
            return this._faker.GetElementType();
        }

        public bool IsInputInUse(int number)
        {
            return this._faker.IsInPointInUse(number);
        }

        /// <summary>
        /// Stages the flag only; CommitChanges compares it with the real in point and issues an
        /// inversion command when they differ.
        /// </summary>
        public void NegateInput(int number, bool negated)
        {
            SetToMustBeCommited();
            _faker.NegateInPoint(number, negated);
        }

        /// <summary>
        /// Flips the real in point's inversion instead of setting a value; CommitChanges calls it
        /// only after finding the real and staged flags different, so the flip yields the staged
        /// value.
        /// </summary>
        private void InternalNegateInput(string inPointName)
        {
            IInPoint inPoint = this._logicElement.GetInPoint(inPointName);

            IComand negateInPoint = LorviTor.LogicRegistry.LogicComandFactory.CreateSetPointInversionComand(
                inPoint, !inPoint.Inverted);
            negateInPoint.Validate();
            negateInPoint.Do();
        }

        public void NegateOutput(bool negated)
        {
            SetToMustBeCommited();
            _faker.NegateOutPoint(negated);

        }

        /// <summary>
        /// Flips the first out point returned by GetOutPoints; CommitChanges calls it only after
        /// the "Out" flag differs from the staged one, so the flip reaches the staged value.
        /// </summary>
        private void InternalNegateOutput()
        {
            // The element must have at least one out point for Current to hold one.
            IEnumerator enumerator = this._logicElement.GetOutPoints().GetEnumerator();
            enumerator.MoveNext();
            IOutPoint outPoint = (IOutPoint)(enumerator.Current);

            IComand negateInPoint = LorviTor.LogicRegistry.LogicComandFactory.CreateSetPointInversionComand(
                outPoint, !outPoint.Inverted);
            negateInPoint.Validate();
            negateInPoint.Do();

        }

        /// <summary>
        /// Stages the type; at commit the element is replaced when this differs from the type
        /// derived from the real template id.
        /// </summary>
        public void ChangeElementType(TemplateDefinitions.ElementTypes newType)
        {
            SetToMustBeCommited();
            _faker.ChangeElementType(newType);
        }

        /// <summary>
        /// returns the in points that are linked to the out point of the element
        /// </summary>
        private ArrayList GetListOfOutPointLinkedInPoints(IElement element)
        {
            // The collected in points belong to downstream elements fed by this element's output;
            // they are wired to the replacement element after the old output links are gone.
            ArrayList result = new ArrayList();

            IOutPoint outPoint = element.GetOutPoint(ParameterDefinitions.LogicElement.NameOfOut);


            foreach (ILink link in element.GetLinks())
            {
                if (link.GetOutPoint() == outPoint)
                {
                    result.Add(link.GetInPoint());
                }
            }

            return result;
        }

        private void DeleteAllOutPointLinks(IElement element)
        {
            IOutPoint outPoint = element.GetOutPoint(ParameterDefinitions.LogicElement.NameOfOut);

            // Links are queued and deleted after the loop, so the collection returned by GetLinks
            // is not altered while it is being enumerated.
            Queue linksToDelete = new Queue();

            foreach (ILink link in element.GetLinks())
            {
                if (link.GetOutPoint() == outPoint)
                {
                    linksToDelete.Enqueue(link);
                }

            }

            while (linksToDelete.Count > 0)
            {
                this._layoutGraphic.DeleteLink((ILink)(linksToDelete.Dequeue()));
            }
        }

        /// <summary>
        /// This function is not allowed to be called at any time. it will result in an ugly crash!
        /// </summary>
        private void InternalChangeElementTypeAndInputCount(TemplateDefinitions.ElementTypes newType, uint inputCount)
        {
            // Nothing happens when type and input count already match; ExchangeElementIfNecessary
            // also calls this when only linked slots moved, and then the element is kept and only
            // its incoming links are redone by the caller.
            if (TemplateDefinitions.GetElementTypeFromTemplateId(this._logicElement.TemplateId) != newType
                ||
                inputCount != this._logicElement.GetInPoints().Count)
            {
                // either type or the needed number of in-points have changed. 

                ArrayList linkedInPointsList = GetListOfOutPointLinkedInPoints(this._logicElement);

                // The downstream in points are captured before this deletion, because afterwards
                // they can no longer be reached from the element.
                DeleteAllOutPointLinks(this._logicElement);

                // create new element and use those inputs
                IElement newElement = this.CreateNewElementByTypeAndInputCount(newType, inputCount);

                // The replacement stands at the old graphical position; its "Out" is linked to
                // each recorded downstream in point before the old element is deleted.
                RelinkAlreadyLinkedOutPoints(linkedInPointsList, newElement);

                // delete the now abondoned element
                DeleteElement(this._logicElement);

                // From here on every member works on the replacement; its incoming links were
                // removed by the caller beforehand and are rebuilt by it afterwards.
                this._logicElement = newElement;
            }
        }

        /// <summary>
        /// Stages the name only; CanSetName is where a name is validated.
        /// </summary>
        public void SetElementName(string newName)
        {
            SetToMustBeCommited();
            _faker.SetName(newName);
        }

        public bool CanAddOneMoreInput()
        {
            return _faker.CanAddOneMoreInPoint();
        }

        /// <summary>
        /// Marks the slot after the last used one as used; nothing changes when the last slot is
        /// already in use, which CanAddOneMoreInput reports beforehand.
        /// </summary>
        public void AddInput()
        {
            SetToMustBeCommited();
            this._faker.AddInPoint();
        }

        /// <summary>
        /// returns the ids of all links ending at this element. the results are stored in an ascending order by in point name
        /// </summary>
        private SortedList GetOldLinkIdsSortedByInPointIds()
        {
            // Keys are in point names such as "In01", so the list is ordered by slot; the
            // two-digit padding keeps string order equal to numeric order. SortedList.Add throws
            // if two links end at the same in point.
            SortedList result = new SortedList();

            foreach (ILink link in this._logicElement.GetLinks())
            {
                if (link.GetInPoint().GetElement() == this._logicElement)
                {
                    result.Add(link.GetInPoint().GetName(), link.GetId());
                }
            }

            return result;
        }

        /// <summary>
        /// Called from CommitChanges. The linked-slot check comes last in the condition, so it runs
        /// only when counts and types match; it looks up real in points by slot name, and those
        /// exist only when the real element has as many inputs as the snapshot uses.
        /// </summary>
        protected void ExchangeElementIfNecessary()
        {
            // Links are redone if the staged input count, type or linked slots differ from the
            // real element; the element itself is replaced only when count or type differ.
            if (
                this._logicElement.GetInPoints().Count != _faker.GetNumberOfUsedInPoints() ||
                TemplateDefinitions.GetElementTypeFromTemplateId(_logicElement.TemplateId) != _faker.GetElementType() ||
                LinkedInPointsMoved())
            {
                SortedList linksByDestinationName = GetOldLinkIdsSortedByInPointIds();

                // delete all links of element to be deleted before re-linking. otherwise auto layouting
                // may fail.
                DeleteAllLinksBeforeRelinking();

                // a new element is created, as the number of inputs and/or the type may have changed
                InternalChangeElementTypeAndInputCount(_faker.GetElementType(), _faker.GetNumberOfUsedInPoints());

                // The link order holds the out points that fed the original inputs, in slot order;
                // each is reattached to the next linked slot of the snapshot. Example: linked
                // slots 0 and 2 with order [A, B]: the search from 0 finds 0, giving In01 and a
                // new start of 1; the search from 1 finds 2, giving In03, so A feeds In01 and B
                // feeds In03.
                IEnumerator outPointEnumerator = _faker.GetLinkOrderEnumerator();

                // Start index for FindNextLinkedInPoint, advanced past each slot found so no slot
                // is used twice; if fewer linked slots remain than link order entries, the search
                // throws ArgumentException.
                int currentFindStartIndex = 0;

                IEnumerator destinationEnumerator = linksByDestinationName.Values.GetEnumerator();

                while (outPointEnumerator.MoveNext())
                {
                    destinationEnumerator.MoveNext();
                    IOutPoint outPoint = (IOutPoint)(outPointEnumerator.Current);

                    currentFindStartIndex = _faker.FindNextLinkedInPoint(currentFindStartIndex);

                    string inPointName = string.Format("In{0}",
                            (++currentFindStartIndex).ToString("d2"));

                    // _logicElement is read after InternalChangeElementTypeAndInputCount, so the
                    // links land on the replacement whenever one was created.
                    _layoutGraphic.AddGraphicalLink(_logicElement.GetInPoint(inPointName), outPoint);
                }

            }
        }

        /// <summary>
        /// Applies staged edits in a fixed order: the exchange goes first because it may replace
        /// _logicElement, and every later step must act on the final element. Nothing runs when
        /// nothing changed since the last commit.
        /// </summary>
        public void CommitChanges()
        {
            if (this._changesCommited == false)
            {
                // a new element is created, as the number of inputs and/or the type may have changed
                ExchangeElementIfNecessary();

                // set name to element recently created
                if (this._logicElement.GetName() != this._faker.GetName())
                {
                    InternalSetName(this._logicElement, this._faker.GetName());
                }

                // set negation flag to element recently created
                if (this._logicElement.GetOutPoint("Out").Inverted != this._faker.IsOutPointNegated())
                {
                    InternalNegateOutput();
                }

                // Only used slots are checked; their real in points exist because the exchange
                // step made the real input count equal the staged one.
                for (int i = 0; i < MaxInPoints; ++i)
                {
                    if (this._faker.IsInPointInUse(i) == true)
                    {
                        // Slot i maps to "In" plus i+1 in two digits: slot 0 is In01, slot 11 is
                        // In12.
                        string inPointname = string.Format("In{0}", ((int)(i + 1)).ToString("d2"));
                        if (this._logicElement.GetInPoint(inPointname).Inverted != this._faker.IsInPointNegated(i))
                        {
                            InternalNegateInput(inPointname);
                        }
                    }
                }

                // create a new faker
                this._faker = new LogicElementFaker(this._logicElement);

                // redraw
                this._layoutGraphic.GetGraphicalElementFromLogicElement(_logicElement).MarkAsDirty();

                // Set last, so an exception in any step above leaves the flag false and a later
                // call runs the whole sequence again.
                this._changesCommited = true;
            }
        }

        /// <summary>
        /// Removes every link ending at one of this element's in points; outgoing links are left in
        /// place and handled by InternalChangeElementTypeAndInputCount when the element is
        /// replaced.
        /// </summary>
        private void DeleteAllLinksBeforeRelinking()
        {
            // Queued first and deleted after the loop, so the GetLinks collection is not changed
            // while it is enumerated.
            Queue linksToDelete = new Queue();
            foreach (ILink link in this._logicElement.GetLinks())
            {
                bool toBeDeleted = false;
                foreach (IInPoint inPoint in this._logicElement.GetInPoints())
                {
                    if (inPoint == link.GetInPoint())
                    {
                        toBeDeleted = true;
                        break;
                    }
                }

                if (toBeDeleted == true)
                {
                    linksToDelete.Enqueue(link);
                }
            }

            while (linksToDelete.Count > 0)
            {
                this._layoutGraphic.DeleteLink((ILink)(linksToDelete.Dequeue()));
            }
        }


        /// <summary>
        /// True when any used slot's staged linked flag differs from the real in point of the same
        /// name. Removals shift flags left, so with real In01 unlinked and In02 linked, removing
        /// slot 0 and adding an input keeps the count at two but makes slot 0 linked, and the
        /// mismatch at In01 returns true.
        /// </summary>
        private bool LinkedInPointsMoved()
        {
            for (int i = 0; i < MaxInPoints; ++i)
            {
                if (this._faker.IsInPointInUse(i) == true)
                {
                    string inPointName = string.Format("In{0}", (i + 1).ToString("d2"));
                    if (this._logicElement.GetInPoint(inPointName).IsLinked() != this._faker.IsInPointLinked(i))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        private void SetToMustBeCommited()
        {
            this._changesCommited = false;
        }

        #region delegation for additional functions

        /// <summary>
        /// Removes the slot from the snapshot without applying CanDeleteInput's rules; every later
        /// slot shifts one place left.
        /// </summary>
        public void RemoveInput(int number)
        {
            SetToMustBeCommited();

            _faker.DeleteInPoint(number);
        }

        /// <summary>
        /// Unused slots past the last used one pass both checks too, which RemoveUnlinkedInPoints
        /// relies on while scanning every slot.
        /// </summary>
        public bool CanDeleteInput(int number)
        {
            // obviously linked elements should not be deleted
            if (_faker.IsInPointLinked(number) == true)
            {
                return false;
            }

            // as well as elements, if they are the only ones besides the OUT
            if (_faker.GetNumberOfUsedInPoints() == 1)
            {
                return false;
            }

            return true;
        }

        #endregion delegation for additional functions

        #endregion public methods

        #region private methods

        /// <summary>
        /// The command is skipped when the element already carries the name.
        /// </summary>
        private void InternalSetName(IElement gatter, string name)
        {
            if (gatter.GetName() != name)
            {
                IComand nameChange = LorviTor.LogicRegistry.LogicComandFactory.CreateRenameElementComand(gatter, name);

                nameChange.Validate();
                nameChange.Do();
            }
        }

        /// <summary>
        /// the destination might not have all the inPointsNames that source has. 
        /// (due to change of types (i.e. number of inpoints)
        /// </summary>
        private void CopyInPointNegationFlags(IElement source, IElement destination)
        {
            foreach (IInPoint inPoint in source.GetInPoints())
            {
                if (destination.HasInPoint(inPoint.GetName()))
                {
                    IInPoint destinationInPoint = destination.GetInPoint(inPoint.GetName());

                    if (destinationInPoint.Inverted != inPoint.Inverted)
                    {
                        IComand negateInPoint = LorviTor.LogicRegistry.LogicComandFactory.CreateSetPointInversionComand(
                            destinationInPoint, inPoint.Inverted);
                        negateInPoint.Validate();
                        negateInPoint.Do();
                    }
                }
            }
        }

        /// <summary>
        /// the destination might not have all the inPointsNames that source has. 
        /// (due to change of types (i.e. number of inpoints)
        /// </summary>
        private void CopyOutPointNegationFlags(IElement source, IElement destination)
        {
            foreach (IOutPoint outPoint in source.GetOutPoints())
            {
                if (destination.HasOutPoint(outPoint.GetName()))
                {
                    IOutPoint destinationOutPoint = destination.GetOutPoint(outPoint.GetName());

                    if (destinationOutPoint.Inverted != outPoint.Inverted)
                    {
                        IComand negateOutPoint = LorviTor.LogicRegistry.LogicComandFactory.CreateSetPointInversionComand(
                            destinationOutPoint, outPoint.Inverted);
                        negateOutPoint.Validate();
                        negateOutPoint.Do();
                    }
                }
            }
        }

        private void DeleteElement(IElement logicElement)
        {
            this._layoutGraphic.DeleteElement(logicElement);
        }

        /// <summary>
        /// goes through the list and re-links the outPoints of logicElement to the new element
        /// the aomunt of links must be the same as the elements to be linked.
        /// </summary>
        private void RelinkAlreadyLinkedOutPoints(ArrayList listOfInPoints, IElement newGatter)
        {
            // The replacement's output is looked up by the fixed name "Out"; each recorded
            // downstream in point gets a new link from it.
            IOutPoint newOutputPoint = newGatter.GetOutPoint("Out");

            foreach (IInPoint point in listOfInPoints)
            {
                this._layoutGraphic.AddGraphicalLink(point, newOutputPoint);
            }
        }

        private ArrayList GetLinksForOutPoint(IOutPoint outPoint)
        {
            ArrayList result = new ArrayList();

            foreach (ILink link in outPoint.GetElement().GetLinks())
            {
                if (link.GetOutPoint() == outPoint)
                {
                    result.Add(link);
                }
            }

            return result;
        }

        private IElement CreateNewElementByTypeAndInputCount(TemplateDefinitions.ElementTypes typeToCreate, uint inputCountToCreate)
        {
            // The template is chosen by type and input count, so the replacement has exactly
            // inputCountToCreate inputs.
            Guid templateToCreate = GetTemplateIdFromElementTypeAndInputCount(typeToCreate, inputCountToCreate);

            IElementTemplate template = LorviTor.LogicRegistry.BuildingBlocks.GetTemplate(templateToCreate);

            // The new element is placed at the old element's graphical position.
            Point position = this._layoutGraphic.GetGraphicalElementFromLogicElement(_logicElement).Position;


            try
            {
                // Validation is suspended only while the element is added and resumed in finally,
                // so it is resumed even when adding throws.
                LorviTor.SELDATROValidatorInterfaces.ValidatorRegistry.Validator.SuspendValidation();
                return _layoutGraphic.AddElementFromTemplate(template, position).LogicElement;
            }
            finally
            {
                LorviTor.SELDATROValidatorInterfaces.ValidatorRegistry.Validator.ResumeValidation();
            }
        }

        private Guid GetTemplateIdFromElementTypeAndInputCount(TemplateDefinitions.ElementTypes typeToSearch,
            uint inputCountToSearch)
        {
            return TemplateDefinitions.GetTemplateIdFromElementTypeAndInputCount(typeToSearch, (int)inputCountToSearch);
        }

        #endregion private methods

        #region public static methods

        public static TemplateDefinitions.ElementTypes GetGatterTypeByTemplateID(Guid templateID)
        {
            return TemplateDefinitions.GetElementTypeFromTemplateId(templateID);
        }

        #endregion public static methods

        #region properties

        public string MessageTextNameCannotBeSet
        {
            get
            {
                return _errorMessageForNameCannotBeSet;
            }
        }

        /// <summary>
        /// Fixed number of slots in every snapshot; staged input indexes run from 0 to MaxInPoints
        /// - 1.
        /// </summary>
        public static int MaxInPoints
        {
            get
            {
                return ParameterDefinitions.LogicElement.MaxInPoints;
            }
        }

        public ulong CurrentNumber
        {
            get
            {
                // NumberParameterManager fills this parameter for newly created elements;
                // Convert.ToUInt64 throws when the value cannot be converted.
                return Convert.ToUInt64(this._logicElement.GetParameter(ParameterDefinitions.ParameterNumberName).Value);
            }
        }

        /// <summary>
        /// returns the logicElement to which this controller is attached to
        /// </summary>
        public IElement LogicElement
        {
            get
            {
                return this._logicElement;
            }
        }

        #endregion properties

        #region local classes

        /// <summary>
        /// represents the state of an element. 
        /// </summary>
        private class LogicElementFaker
        {
            /// <summary>
            /// InUse means the slot is one of the element's inputs, Linked that a link ended there
            /// when the snapshot was taken, Negated the staged inversion.
            /// </summary>
            private class InPoint
            {
                private bool _linked;
                private bool _negated;
                private bool _inUse;

                public InPoint(bool linked, bool negated, bool inUse)
                {
                    this._negated = negated;
                    this._linked = linked;
                    this._inUse = inUse;
                }

                public bool Negated
                {
                    get
                    {
                        return this._negated;
                    }
                    set
                    {
                        this._negated = value;
                    }
                }

                public bool Linked
                {
                    get
                    {
                        return this._linked;
                    }
                    set
                    {
                        this._linked = value;
                    }
                }

                public bool InUse
                {
                    get
                    {
                        return this._inUse;
                    }
                    set
                    {
                        this._inUse = value;
                    }
                }

            }

            /// <summary>
            /// the name of the attached logic element
            /// </summary>
            private string _name;

            /// <summary>
            /// the list of InPoints. VERY IMPORTANT: order in list determines order of appearance in
            /// element. If you do not respect the order you are
            /// not able to link the existing outpoints properly to the new element.
            /// </summary>
            private ArrayList _inPoints = new ArrayList();

            /// <summary>
            /// _outpointNegated is the staged inversion of "Out"; _canNegateOutPoint records
            /// whether "Out" was linked when the snapshot was taken and no edit changes it.
            /// </summary>
            private bool _outpointNegated;
            private bool _canNegateOutPoint;

            /// <summary>
            /// Out points that fed the linked inputs, in slot order, captured once at construction;
            /// staged edits never change it, and ExchangeElementIfNecessary pairs its entries with
            /// linked slots from left to right.
            /// </summary>
            private ArrayList _linkOrder = new ArrayList();

            /// <summary>
            /// Staged gate type, compared with the type of the real template at commit.
            /// </summary>
            private TemplateDefinitions.ElementTypes _type;

            /// <summary>
            /// constructor
            /// </summary>
            public LogicElementFaker(IElement logicElement)
            {
                InitializeFromLogicElement(logicElement);
            }

            /// <summary>
            /// Example with four slots [A, B, C, D]: deleting 1 gives [A, C, D, empty]. Used slots
            /// stay a contiguous run from slot 0, which commit relies on when it names them In01
            /// upward.
            /// </summary>
            public void DeleteInPoint(int number)
            {
                CheckValidIndex(number);

                // Shifts every later slot one place left; the last slot is then marked unused,
                // with its Linked and Negated flags cleared.
                for (int j = number + 1; j < MaxInPoints; ++j)
                {
                    InPoint fromPoint = (InPoint)(this._inPoints[j]);
                    InPoint toPoint = (InPoint)(this._inPoints[j - 1]);

                    toPoint.InUse = fromPoint.InUse;
                    toPoint.Linked = fromPoint.Linked;
                    toPoint.Negated = fromPoint.Negated;
                }

                ((InPoint)(this._inPoints[MaxInPoints - 1])).InUse = false;
                ((InPoint)(this._inPoints[MaxInPoints - 1])).Linked = false;
                ((InPoint)(this._inPoints[MaxInPoints - 1])).Negated = false;
            }

            /// <summary>
            /// Uses the slot after the last used one, keeping used slots contiguous: with slots 0
            /// to 2 used, slot 3 becomes used. Nothing happens when the last slot is already used.
            /// </summary>
            public void AddInPoint()
            {
                int indexOfLastUsedInPoit = GetIndexOfLastUsedInPoint();
                if (indexOfLastUsedInPoit < MaxInPoints - 1)
                {
                    ((InPoint)(this._inPoints[indexOfLastUsedInPoit + 1])).InUse = true;
                }
            }


            public void NegateInPoint(int number, bool negated)
            {
                CheckValidIndex(number);

                ((InPoint)(this._inPoints[number])).Negated = negated;
            }

            /// <summary>
            /// Negation is allowed only for slots linked in the snapshot.
            /// </summary>
            public bool CanNegateInPoint(int number)
            {
                CheckValidIndex(number);

                return ((InPoint)(this._inPoints[number])).Linked;
            }

            public bool CanNegateOutPoint()
            {
                return this._canNegateOutPoint;
            }

            public void SetName(string newName)
            {
                this._name = newName;
            }

            public string GetName()
            {
                return this._name;
            }

            public void NegateOutPoint(bool negated)
            {
                this._outpointNegated = negated;
            }

            public void ChangeElementType(TemplateDefinitions.ElementTypes newType)
            {
                this._type = newType;
            }

            public TemplateDefinitions.ElementTypes GetElementType()
            {
                return this._type;
            }

            public bool IsOutPointNegated()
            {
                return this._outpointNegated;
            }

            public bool IsInPointNegated(int number)
            {
                CheckValidIndex(number);

                return ((InPoint)(this._inPoints[number])).Negated;
            }

            /// <summary>
            /// The search includes includedStartIndex itself and returns the first linked slot at
            /// or after it; it throws ArgumentException when none remains, including when the start
            /// is already MaxInPoints.
            /// </summary>
            public int FindNextLinkedInPoint(int includedStartIndex)
            {
                for (int i = includedStartIndex; i < MaxInPoints; i++)
                {
                    if (((InPoint)(this._inPoints[i])).Linked == true)
                    {
                        return i;
                    }
                }

                throw new ArgumentException(string.Format("no more linked in points could be found after in point {0}",
                    includedStartIndex));
            }

            public bool IsInPointLinked(int number)
            {
                CheckValidIndex(number);

                return ((InPoint)(this._inPoints[number])).Linked;
            }

            public bool IsInPointInUse(int number)
            {
                CheckValidIndex(number);

                return ((InPoint)(this._inPoints[number])).InUse;
            }

            public bool CanAddOneMoreInPoint()
            {
                return (GetNumberOfUsedInPoints() < MaxInPoints);
            }

            /// <summary>
            /// Counts InUse flags over all slots, so the result lies between 0 and MaxInPoints.
            /// </summary>
            public uint GetNumberOfUsedInPoints()
            {
                uint count = 0;
                foreach (InPoint inPoint in this._inPoints)
                {
                    if (inPoint.InUse == true)
                    {
                        ++count;
                    }
                }

                return count;
            }

            public IEnumerator GetLinkOrderEnumerator()
            {
                return this._linkOrder.GetEnumerator();
            }

            /// <summary>
            /// Returns the highest used index, or 0 when no slot is used.
            /// </summary>
            private int GetIndexOfLastUsedInPoint()
            {
                int index = 0;
                for (int i = 0; i < MaxInPoints; ++i)
                {
                    if (((InPoint)(this._inPoints[i])).InUse == true)
                    {
                        index = i;
                    }
                }

                return index;
            }

            /// <summary>
            /// Inputs sorted by name fill the first slots as used and the rest are padded as
            /// unused, so any index up to MaxInPoints - 1 can be read. The link order is filled in
            /// the same sorted order, so its entries match linked slots from left to right.
            /// </summary>
            private void InitializeFromLogicElement(IElement logicElement)
            {
                SortedList orderedInPoints = new SortedList();

                // You have to order inPoints manually, since it is unsorted when obtained from element!!!
                foreach (IInPoint inPoint in logicElement.GetInPoints())
                {
                    // SortedList.Add throws ArgumentException if two in points share a name.
                    orderedInPoints.Add(inPoint.GetName(), inPoint);
                }

                foreach (IInPoint inPoint in orderedInPoints.Values)
                {
                    this._inPoints.Add(new InPoint(
                        inPoint.IsLinked(),
                        inPoint.Inverted,
                        true));

                    if (inPoint.IsLinked())
                    {
                        AddLinkOfInPointToLinkOrder(inPoint);
                    }

                }

                for (int i = this._inPoints.Count; i < MaxInPoints; i++)
                {
                    this._inPoints.Add(new InPoint(false, false, false));
                }

                this._name = logicElement.GetName();
                this._outpointNegated = logicElement.GetOutPoint("Out").Inverted;

                this._type = TemplateDefinitions.GetElementTypeFromTemplateId(logicElement.TemplateId);

                // Out point negation is allowed only when "Out" was linked at snapshot time.
                this._canNegateOutPoint = logicElement.GetOutPoint("Out").IsLinked();

            }

            /// <summary>
            /// Throws ArgumentOutOfRangeException for negative numbers and for MaxInPoints or more.
            /// </summary>
            private void CheckValidIndex(int number)
            {
                if ((number < 0) || (number >= MaxInPoints))
                {
                    throw new System.ArgumentOutOfRangeException("Index", number,
                        string.Format("index out of range. must be in range of 0 to {0}", MaxInPoints));
                }
            }

            /// <summary>
            /// Records the out point of the first link in the element's layout that ends at this in
            /// point; the loop stops at that first match.
            /// </summary>
            private void AddLinkOfInPointToLinkOrder(IInPoint inPoint)
            {

                ILayout layout = inPoint.GetElement().GetLayout();

                foreach (ILink link in layout.GetLinks())
                {
                    if (link.GetInPoint() == inPoint)
                    {
                        this._linkOrder.Add(link.GetOutPoint());
                        break;
                    }
                }
            }
        }

        #endregion local classes
    }
}
