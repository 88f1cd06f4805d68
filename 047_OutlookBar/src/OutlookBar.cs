/*
 * A Windows Forms panel that stacks category header buttons. Categories up to and including the
 * active one sit at the top, the rest sit at the bottom, and the active one stretches to fill the
 * space between. AddCategory and RemoveCategory update a private collection, pick the active
 * category and call RepositionCategories, which derives every TopPosition and ControlHeight from
 * the button heights and the client rectangle. Clicking another category raises SelectionChanging
 * and starts an AnimationController. Its timer raises NextStep events that move pixels from the
 * old category to the new one, then a Finished event that swaps the Active flags, lays the bar out
 * again, raises SelectionChanged and clears the controller. Timer events arrive off the UI thread,
 * so both handlers marshal back with Invoke before touching controls.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;


namespace OutlookBar
{
    /// <summary>
    /// Summary description for OutlookBar.
    /// </summary>
    public class OutlookBar : System.Windows.Forms.Panel
    {
        public delegate void CategoryRemovedHandler(object sender, OutlookBarCategory item);
        public delegate void CategoryAddedHandler(object sender, OutlookBarCategory newitem);
        public delegate void SelectionChangingHandler(object sender, SelectionChangingEventArgs args);
        public delegate void SelectionChangedHandler(object sender, OutlookBarCategory newitem);
        /// <summary>
        /// Unlike the other handlers, this one passes the dragged category as sender instead of the
        /// bar.
        /// </summary>
        public delegate void CategoryDragHandler(OutlookBarCategory sender, EventArgs args);
        public delegate void CategoryItemDragHandler(OutlookBar sender, CategoryItemDragEventArgs dragArgs);

        /// <summary>
        /// Upper bound for AnimationSpeed and also its default; the timer interval is 100 - speed*3
        /// ms, so 20 gives 40 ms per step and 0 gives 100 ms.
        /// </summary>
        private static int s_maxAnimationSpeed = 20;

        /// <summary>
        /// Off by default; OnCategoryDrag only forwards drag notifications when this is true.
        /// </summary>
        private bool _categoryDragEnabled = false;

        private CategoryCollection _categories;

        /// <summary>
        /// Non-null only while an animation runs; OnButtonClick treats it as a busy flag, and
        /// OnAnimationControllerFinished sets it back to null.
        /// </summary>
        private AnimationController _animationController;
        private int _animationSpeed = s_maxAnimationSpeed;
        private AnimationTypes _animationType = AnimationTypes.SlowFast;



        public OutlookBar()
        {
            // The collection needs the bar so it can assign it as Parent of each added category.
            _categories = new CategoryCollection(this);
            // Resizing changes ClientRectangle.Bottom, so the layout must be recomputed.
            this.SizeChanged += new System.EventHandler(this.OnSizeChanged);
        }

        #region public methods

        /// <summary>
        /// The passed category becomes the active one, and the previously active one is deactivated
        /// first. GetCurrentActiveCategory returns only the first Active it finds, so two active
        /// categories would break the layout.
        /// </summary>
        public void AddCategory(OutlookBarCategory category)
        {
            _categories.Add(category);
            OutlookBarCategory current = GetCurrentActiveCategory();
            if (current != null)
                current.SetInactive();
            category.SetActive();

            category.ButtonClick +=new OutlookBarCategory.ButtonClickHandler(OnButtonClick);
            category.CategoryDrag +=new OutlookBarCategory.CategoryDragHandler(OnCategoryDrag);
            category.ItemDrag+=new OutlookBarCategory.ItemDragHandler(OnCategoryItemDrag);
        
            // Must run after the Active flags change, because the layout is split around the
            // active category.
            RepositionCategories();

            FireItemAdded(category);
        }

        /// <summary>
        /// Does nothing if the category is not in the collection.
        /// </summary>
        public void RemoveCategory(OutlookBarCategory category)
        {
            if (_categories.Contains(category))
            {
                // The index is captured before removal, because afterwards IndexOf returns -1 and
                // the position is needed to choose a successor.
                int indexOfRemovedCategory =_categories.IndexOf(category);

                _categories.Remove(category);

                // The removed object still carries its own Active flag, so this tells whether the
                // bar just lost its active category.
                if (category.Active)
                    ActiveNewCategoryAfterCurrentActiveIsRemoved(indexOfRemovedCategory);

                RepositionCategories();

                FireItemRemoved(category);
            }
        }

        /// <summary>
        /// Picks the neighbour that now occupies or precedes the removed slot. With four
        /// categories, removing index 3 leaves Count 3, so index == Count and index 2 (the one
        /// above) becomes active. Removing index 1 activates the new index 1, formerly index 2 (the
        /// one below). When the collection is empty, no category becomes active.
        /// </summary>
        private void ActiveNewCategoryAfterCurrentActiveIsRemoved(int indexOfRemovedCategory)
        {
            if(_categories.Count >0)
            {
                if(indexOfRemovedCategory == 0)//first category removed
                    _categories[0].SetActive();
                else if (indexOfRemovedCategory == _categories.Count)//last category removed
                    _categories[_categories.Count-1].SetActive();
                else
                    _categories[indexOfRemovedCategory].SetActive();
            }
        }

        #endregion

        #region public properties

        public bool CategoryDragEnabled
		{
            get 
			{ 
				return _categoryDragEnabled; 
			}
            set 
			{ 
				_categoryDragEnabled = value; 
			}
        }

        /// <summary>
        /// Exposed as the non-generic CollectionBase, so callers see only its members and not Add
        /// or Remove of the nested class.
        /// </summary>
        public System.Collections.CollectionBase Categories
        {
            get { return _categories;}
        }

        public int AnimationSpeed
        {
            get{return _animationSpeed;}
            set{
                // Values outside 0..20 throw and leave the current speed unchanged.
                if(value < 0 || value > s_maxAnimationSpeed)
                    throw new ArgumentOutOfRangeException(_animationSpeed.ToString(), value,"Valid value are in the range of 0 to " + s_maxAnimationSpeed);
                _animationSpeed = value;
            }
        }

        public AnimationTypes AnimationType
        {
            get {return _animationType;}
            set
            {
                _animationType = value;
            }
        }


        #endregion


        #region Events

        public event CategoryAddedHandler CategoryAdded;
        public event SelectionChangingHandler SelectionChanging;
        public event SelectionChangedHandler SelectionChanged;
        public event CategoryRemovedHandler CategoryRemoved;
        public event CategoryDragHandler CategoryDrag;
        public event CategoryItemDragHandler  CategoryItemDrag;
        
        #endregion Events

        #region fire events

        /// <summary>
        /// Each Fire method checks for subscribers first, so raising an event with no handlers is a
        /// no-op.
        /// </summary>
        private void FireItemAdded(OutlookBarCategory item)
        {
            if(CategoryAdded!=null)
                CategoryAdded(this, item);
        }
        
        private void FireSelectionChanging(OutlookBarCategory newitem, OutlookBarCategory olditem)
        {
            if(SelectionChanging!=null)
                             SelectionChanging(this, new SelectionChangingEventArgs(newitem, olditem));
        }

        private void FireSelectionChanged(OutlookBarCategory newitem)
        {
            if (SelectionChanged != null)
                SelectionChanged(this, newitem);
        }

        private void FireItemRemoved(OutlookBarCategory item)
        {
            if(CategoryRemoved!=null)
                CategoryRemoved(this, item);
        }

        private void FireCategoryDrag(OutlookBarCategory category)
        {
            if(CategoryDrag!=null)

                CategoryDrag(category,new EventArgs());
        }

        private void FireCategoryItemDrag(OutlookBarCategory category, OutlookBarCategoryItem item)
        {
            if(CategoryItemDrag!=null)
                CategoryItemDrag(this, new CategoryItemDragEventArgs(category,item));

        }

        #endregion fire events

        /// <summary>
        /// Worked example: client bottom 300, three buttons 25 high each, index 1 active. The down
        /// list is index 2 only, so the first down position is 275. Index 0 gets top 0 and height
        /// 25. Index 1 gets top 25 and ControlHeight 275-50+25 = 250. Index 2 gets top 275. With no
        /// active category, the first loop stacks every button at the top and the second loop never
        /// runs.
        /// </summary>
        private void RepositionCategories()
        {
            OutlookBarCategory current = GetCurrentActiveCategory();
            // One enumerator is shared by both loops, so the second loop resumes right after the
            // active category.
            System.Collections.IEnumerator _enum = _categories.GetEnumerator();

            
            
            int topCoordinateOfArea = 0;

            // count height of "Up" category buttons first 
            // and calculate height from first down category for the actual active category
            int heightOfFirstDownCategoryButton = GetPositionOfFirstDownCategory();

            while(_enum.MoveNext())
            {
                OutlookBarCategory category = (OutlookBarCategory)_enum.Current;
                
                category.TopPosition = topCoordinateOfArea;
                topCoordinateOfArea += category.ButtonHeight;
                
                //active category
                if(category == current)
                {
                    // topCoordinateOfArea already includes this button, so adding ButtonHeight
                    // back makes the height span from this button's top to the first down button.
                    category.ControlHeight = heightOfFirstDownCategoryButton-topCoordinateOfArea + category.ButtonHeight;
                    break;
                }
                else
                {
                    //not active category
                    category.ControlHeight = category.ButtonHeight;

                }
            }


            //this will only be executed for all down categories
            while(_enum.MoveNext())
            {
                OutlookBarCategory category = (OutlookBarCategory)_enum.Current;
                
                category.TopPosition = heightOfFirstDownCategoryButton;
                heightOfFirstDownCategoryButton += category.ButtonHeight;
            }			
        }

        /// <summary>
        /// Sums the button heights of the categories after the active one and subtracts them from
        /// the client bottom. With no active category, the first loop consumes every item and the
        /// result is ClientRectangle.Bottom.
        /// </summary>
        private int GetPositionOfFirstDownCategory()
        {
            OutlookBarCategory current = GetCurrentActiveCategory();
            System.Collections.IEnumerator _enum = _categories.GetEnumerator();


            //goto active category first
            while(_enum.MoveNext())
                if(((OutlookBarCategory)_enum.Current) == current)
                    break;

            //walk through all down categories and calculate their height
            int heightOfDownCategoryList=0;
            while(_enum.MoveNext())
                heightOfDownCategoryList += ((OutlookBarCategory)_enum.Current).ButtonHeight;
            
            //the buttom line of the client area minus down category list height
            //gives the bottom line of the current active category which is the
            //top line of the first down category button
            return this.ClientRectangle.Bottom - heightOfDownCategoryList; //return top/current category

        }
        
        
        /// <summary>
        /// Returns the first Active category in collection order, or null when none is active or
        /// the collection is empty.
        /// </summary>
        private OutlookBarCategory GetCurrentActiveCategory()
        {
            foreach(OutlookBarCategory category in _categories)
            {
                if(category.Active)
                    return category;
            }
            return null;
        }

        private void InitializeComponent()
        {
            this.SetStyle(ControlStyles.DoubleBuffer, true); 
            this.SetStyle(ControlStyles.UserPaint,true);  
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true); 

            this.Paint += new PaintEventHandler(this.OnPaint);

        }

        private void OutlookBar_Load(object sender, System.EventArgs e)
        {
        }

        #region private event handler

        private void OnButtonClick(object sender, OutlookBarCategory category)
        {
            OutlookBarCategory current = GetCurrentActiveCategory();
            // Clicking the already open category does nothing. AnimateSelectionChange would throw
            // for equal categories. A click while an animation still runs is ignored too.
            if(current != category && _animationController == null)
            {
                // Raised before the animation starts, while the old category is still Active;
                // SelectionChanged follows only when the animation finishes.
                this.FireSelectionChanging(category, current);
                this.AnimateSelectionChange(category, current);
            }
        }

        #endregion

        /// <summary>
        /// Direction follows collection order. Old index 0 and new index 2 gives moveUp true: the
        /// new category's button travels up toward the old one. The reverse gives moveUp false.
        /// </summary>
        private void AnimateSelectionChange(OutlookBarCategory newCategory, OutlookBarCategory oldCategory)
        {
            if(oldCategory == newCategory)
                throw new ArgumentException("new and old category must differ!");

            bool moveUp = _categories.IndexOf(oldCategory) < _categories.IndexOf(newCategory);
            if(moveUp)
                AnimateMoveUp(oldCategory, newCategory);
            else
                AnimateMoveDown(oldCategory, newCategory);
        }

        /// <summary>
        /// The range is the old category's free area beyond its button; for ControlHeight 250 and
        /// ButtonHeight 25, 225 pixels move to the new category. The SlowFast step pattern is
        /// passed here.
        /// </summary>
        private void AnimateMoveUp(OutlookBarCategory oldCategory, OutlookBarCategory newCategory)
        {
            //grow old category, shrink new category
            int rangeOfAnimation = (oldCategory.ControlHeight - oldCategory.ButtonHeight); 
            _animationController = new AnimationController(oldCategory, newCategory , AnimationTypes.SlowFast, _animationSpeed, rangeOfAnimation , true);
            
            _animationController.Finished+= new AnimationController.FinishedEventHandler(OnAnimationControllerFinished);
            _animationController.NextStep+= new AnimationController.NextStepEventHandler(OnAnimationControllerNextStep);
            // Elapsed and the handlers run after Start returns, so the Active flags stay unchanged
            // until Finished.
            _animationController.Start();
        }


        private void AnimateMoveDown(OutlookBarCategory oldCategory, OutlookBarCategory newCategory)
        {
            // Same range rule as AnimateMoveUp, with moveUp false so the step handler shifts
            // categories downward.
            int rangeOfAnimation = (oldCategory.ControlHeight - oldCategory.ButtonHeight); 
            _animationController = new AnimationController(oldCategory, newCategory , AnimationTypes.SlowFast, _animationSpeed, rangeOfAnimation , false);
            _animationController.Finished+= new AnimationController.FinishedEventHandler(OnAnimationControllerFinished);
            _animationController.NextStep+= new AnimationController.NextStepEventHandler(OnAnimationControllerNextStep);
            _animationController.Start();
        }



        private void OnSizeChanged(object sender, EventArgs e)
        {
            this.RepositionCategories();
        }

        private void OnCategoryDrag(OutlookBarCategory category, EventArgs args)
        {
            // Drag notifications are swallowed unless CategoryDragEnabled is set.
            if(_categoryDragEnabled)
                FireCategoryDrag(category);
        }

        /// <summary>
        /// Forwards item drags regardless of CategoryDragEnabled.
        /// </summary>
        private void OnCategoryItemDrag(OutlookBarCategory category, OutlookBarCategoryItem item)
        {
            if(CategoryItemDrag!=null)
                CategoryItemDrag(this, new CategoryItemDragEventArgs(category,item));
        }

        #region animation controller event handler

        private void OnAnimationControllerFinished(AnimationController sender, AnimationController.AnimationEventArgs e)
        {
            if (this.InvokeRequired)
            {
                // Re-enters this method on the UI thread; the return keeps the body from running a
                // second time on the timer thread.
                this.Invoke(new AnimationController.FinishedEventHandler(OnAnimationControllerFinished), sender, e);
                return;
            }


            // Flags are swapped before RepositionCategories, because the final layout is derived
            // from which category is Active.
            e.OldCategory.SetInactive();
            e.NewCategory.SetActive();

            RepositionCategories();

            FireSelectionChanged(e.NewCategory);

            //remove animation controller
            _animationController = null;

        }

        /// <summary>
        /// Applies one step of e.Amount pixels. For moveUp, with old index 0 and new index 2 and a
        /// step of 3: old ControlHeight shrinks by 3, index 1 and the new category move up 3, and
        /// the new category grows 3. Over the full 225 pixels the old category shrinks to its
        /// button and the new one fills the freed area.
        /// </summary>
        private void OnAnimationControllerNextStep(AnimationController sender, AnimationController.AnimationEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new AnimationController.NextStepEventHandler(OnAnimationControllerNextStep), sender, e);
                return;
            }
            //the down shrinking category (old category) is the one that will get shifted up
            //this way the heated category is still the one under the curser

            try
            {
                if(e.MoveUp)
                {
                    e.OldCategory.ControlHeight-=e.Amount;
                    
                    for(int i = _categories.IndexOf(e.OldCategory)+1; i < _categories.IndexOf(e.NewCategory); i++)
                        _categories[i].TopPosition-=e.Amount;
                
                    e.NewCategory.TopPosition-=e.Amount;
                    e.NewCategory.ControlHeight+=e.Amount;
                }
                else
                {
                    // For moving down, every category from the old index down to just after the
                    // new one shifts down; with old 2 and new 0, indices 2 and 1 move.
                    for(int i = _categories.IndexOf(e.OldCategory); i > _categories.IndexOf(e.NewCategory); i--)
                        _categories[i].TopPosition+=e.Amount;
                    e.OldCategory.ControlHeight-=e.Amount;
                    e.NewCategory.ControlHeight+=e.Amount;

                }
            }
            catch(Exception ex)
            {
                // Exceptions are shown rather than rethrown, and the controller restarts its timer
                // after each step anyway, so the animation keeps running.
                MessageBox.Show(ex.Message);
            }
        }




        #endregion

        public void OnPaint(object sender, PaintEventArgs e) { }

        #region Helper classes
        /// <summary>
        /// Holds the collection of categories and prevents to add a category twice.
        /// </summary>
        private class CategoryCollection : System.Collections.CollectionBase
        {
            /// <summary>
            /// Assigned as Parent to every category added through Add.
            /// </summary>
            OutlookBar _outlookbar;

            public CategoryCollection(OutlookBar bar)
            {
                if(bar==null)
                    throw new ArgumentNullException("OutlookBar", "parent outlook bar tryed to set to null");
                _outlookbar = bar;
            }
            /// <summary>
            /// Duplicates are ignored silently, so the same category instance is stored at most
            /// once.
            /// </summary>
            public void Add(OutlookBarCategory newitem)
            {  
                if(ItemExists(newitem))
                    return;
                
                newitem.Parent = _outlookbar;
                InnerList.Add(newitem);
            }

            /// <summary>
            /// Read-only and internal, so the bar can index categories while outside code cannot
            /// replace them.
            /// </summary>
            internal OutlookBarCategory this[int index]
            {
                get { return (OutlookBarCategory)InnerList[index]; }
            }

            /// <summary>
            /// Does nothing when the item is absent.
            /// </summary>
            public void Remove(OutlookBarCategory item)
            {  
                if(ItemExists(item))
                    InnerList.Remove(item);
                
            }

            /// <summary>
            /// Linear scan comparing each stored category to item with ==.
            /// </summary>
            private bool ItemExists(OutlookBarCategory item)
            {
                foreach(OutlookBarCategory it in InnerList)
                {  
                    if(it == item)
                        return true;	
                }
                return false;
            }

            public int IndexOf(OutlookBarCategory category)
            {
                return InnerList.IndexOf(category);
            }
            public bool Contains(OutlookBarCategory category)
            {
                return InnerList.Contains(category);
            }

            public OutlookBar OutlookBar{get{return _outlookbar;}}
        }

        /// <summary>
        /// controlls the "animation" see AnimateSelectionChange(OutlookBarCategory newCategory, OutlookBarCategory oldCategory)
        /// </summary>
        internal class AnimationController
        {
            public delegate void FinishedEventHandler(AnimationController sender, AnimationEventArgs e);
            public delegate void NextStepEventHandler(AnimationController sender,  AnimationEventArgs e);

            /// <summary>
            /// the width of the first step
            /// </summary>
            private static double s_startStepWidth = 3;
            
            /// <summary>
            /// a little EventArgs container for our AnimationController events
            /// </summary>
            public class AnimationEventArgs:EventArgs
            {
                private OutlookBarCategory _oldCategory;
                private OutlookBarCategory _newCategory; 
                private int _amount;
                private bool _moveUp;
                

                public AnimationEventArgs(OutlookBarCategory oldCategory, OutlookBarCategory newCategory, int amount, bool moveUp)
                {
                    _amount = amount;
                    _moveUp = moveUp;
                    _newCategory = newCategory;
                    _oldCategory= oldCategory;
                }

                public OutlookBarCategory OldCategory{get{return _oldCategory;}}
				
                public OutlookBarCategory NewCategory{get{return _newCategory;}}
				
                public int Amount{get{return _amount;}}

                public bool MoveUp {get{return _moveUp;}}
            }
            
            public event NextStepEventHandler NextStep;
            public event FinishedEventHandler Finished;

            private OutlookBarCategory _oldCategory;
            private OutlookBarCategory _newCategory; 
            private AnimationTypes _type;
            /// <summary>
            /// With AutoReset false, the timer fires once per Start; OnElapsed restarts it after
            /// each step, so steps never overlap and ticking stops once Finished is raised.
            /// </summary>
            private System.Timers.Timer _timer = new System.Timers.Timer();
            private int _currentPosition;
            private int _totalRange;
            private bool _moveUp;
            /// <summary>
            /// Kept as double so repeated 4.5 multiplications are not truncated; each step casts it
            /// to int.
            /// </summary>
            private double _currentStepWidth = 3;

            public AnimationController(OutlookBarCategory oldCategory, OutlookBarCategory newCategory,AnimationTypes type, int animationspeed, int totalRange, bool moveUp)
            {
                _moveUp = moveUp;
                _oldCategory= oldCategory;
                _newCategory = newCategory;
                _type = type;
                _totalRange = totalRange;
                _timer.AutoReset = false;
                // Faster speed means a shorter interval: speed 0 gives 100 ms, speed 20 gives 40
                // ms.
                _timer.Interval = 100-(animationspeed*3);
                _currentStepWidth = s_startStepWidth;
                _timer.Elapsed +=new System.Timers.ElapsedEventHandler(OnElapsed);
            }
            
            public void Start()
            {
                // Position resets so the controller counts the distance from zero.
                _currentPosition = 0;
                _timer.Start();
            }

            /// <summary>
            /// Trace for totalRange 225 with SlowFast: widths 3, 13.5, 60.75 and 273.375 give
            /// amounts 3, 13, 60 and then 273-124 = 149, because the position overshoots to 349.
            /// The amounts total exactly 225. The next tick sees 349 &gt;= 225 and raises Finished.
            /// A totalRange of 0 raises Finished on the first tick with no steps.
            /// </summary>
            private void OnElapsed(object sender, System.Timers.ElapsedEventArgs e)
            {
                if(_currentPosition >= _totalRange)
                {
                    RaiseFinishedEvent();
                    return;
                }

                //add next step width
                _currentPosition+=(int)_currentStepWidth;
                //could be that the end position is greater than the total wanted range
                //so correct step width to get correct range
                int additionalAmountAtMove = (int)_currentStepWidth;
                if(_currentPosition > _totalRange)
                    additionalAmountAtMove -= (_currentPosition-_totalRange);

                RaiseNextStepEvent(additionalAmountAtMove);
                CalculateNextStapWidthForAnimationType();
                _timer.Start();
            }

            /// <summary>
            /// SlowFast multiplies the width by 4.5 each step. FastSlow derives it from the range:
            /// with range 225 and width 3, the next width is 225-13.5 = 211.5. Any other type keeps
            /// a constant width of 3.
            /// </summary>
            private void CalculateNextStapWidthForAnimationType()
            {
                switch(_type)
                {
                 case AnimationTypes.SlowFast:
                    _currentStepWidth*= 4.5;//exponentiell
                    return;
                 case AnimationTypes.FastSlow:
                    _currentStepWidth = _totalRange-(_currentStepWidth* 4.5);
                    return;
                 default:
                    return;
                }	
            }

            /// <summary>
            /// amount is this step's pixel count, already trimmed so the running total never
            /// exceeds the range.
            /// </summary>
            private void RaiseNextStepEvent(int amount)
            {
                if(NextStep != null)
                    NextStep(this, new AnimationEventArgs(_oldCategory, _newCategory, amount, _moveUp));
            }
			
            /// <summary>
            /// Finished carries amount 0; the receiver only uses the two categories.
            /// </summary>
            private void RaiseFinishedEvent()
            {
                if(this.Finished != null)
                    Finished(this, new AnimationEventArgs(_oldCategory, _newCategory,0, _moveUp));
            }
        }
        #endregion

    }
}
