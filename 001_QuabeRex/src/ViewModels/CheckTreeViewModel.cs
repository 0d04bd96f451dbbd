/*
 * A tree node for a tri-state checkbox list. Nodes are linked with AddChild. Setting ViewChecked
 * to true or false pushes that value down to every descendant, and each change also recomputes the
 * parent's state from its children, climbing toward the root. Property changes are announced
 * through PropertyChanged for binding. The bound command only hands the node to CBCheckState
 * subscribers.
 */
using CommunityToolkit.Mvvm.Input;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace QuabeRex.ViewModels
{
    /// <summary>
    /// 勾选结点的视图模型类。此类中的字段作为动态绑定列表项的视图层实例
    /// </summary>
    class CheckTreeViewModel : INotifyPropertyChanged
	{
        #region 构造方法

        /// <summary>
        /// Leaves ChildrenView null, so AddChild needs a list assigned first; the two-argument
        /// constructor creates one.
        /// </summary>
        public CheckTreeViewModel()
        {
        }
        #endregion
        public void AddChild(CheckTreeViewModel item)
        {
            ChildrenView.Add(item);
            // Parent must be set for the upward recomputation in ViewChecked; adding to
            // ChildrenView alone would leave this node unable to update its parent.
            item.Parent = this;
        }
        private string viewName;
        /// <summary>
        /// 名称
        /// </summary>
        public string ViewName { get => viewName; set { viewName = value; NotifyPropertyChanged("ViewName"); } }

        /// <summary>
        /// 节点唯一键标识字段，可以用于存储数据库主键字段
        /// </summary>
        public string ID { get; set; }
        #region 子节点以及自身属性

        /// <summary>
        /// 子结点列表
        /// </summary>
        public List<CheckTreeViewModel> ChildrenView { get; set; }

        /// <summary>
        /// 是否展开
        /// </summary>
        public bool IsExpanded { get; set;} = true;

        #endregion

        #region 节点关系属性

        public List<CheckTreeViewModel> AllView = new List<CheckTreeViewModel>();

        #endregion

        #region 构造方法

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="iD">结点键值</param>
        /// <param name="viewName">结点名称</param>
        public CheckTreeViewModel(string iD, string viewName)
        {
            ID = iD;
            ViewName = viewName;
            ChildrenView = new List<CheckTreeViewModel>();
        }

        #endregion

        #region 接口实现

        /// <summary>
        /// 属性改变事件，实现接口；实体类中的属性改变后向视图绑定发送通知
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 通知属性改变事件接口
        /// </summary>
        /// <param name="info"></param>
        private void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        /// <summary>
        /// 选择状态
        /// </summary>
        private bool? viewChecked;

        /// <summary>
        /// 勾选状态
        /// </summary>
        public bool? ViewChecked
        {
            get
            {
                return viewChecked;
            }
            set
            {
                // Assigning the value a node already holds does nothing, which is what ends the
                // mutual updates between parent and children.
                if (viewChecked != value)
                {
                    viewChecked = value;
                    NotifyPropertyChanged("ViewChecked");
                    if (ChildrenView != null && ChildrenView.Count>0)
                    {
                        // Null is not pushed down, so a partly checked node keeps its children's
                        // own states. Example: checking a parent whose children A and B are both
                        // false sets A first, which briefly turns the parent null, then sets B,
                        // which makes both true and sets the parent back to true.
                        if (viewChecked == true)
                        {
                            foreach (CheckTreeViewModel baseView in ChildrenView)
                            {
                                baseView.ViewChecked = true;
                            }
                        }
                        if (viewChecked == false)
                        {
                            foreach (CheckTreeViewModel baseView in ChildrenView)
                            {
                                baseView.ViewChecked = false;
                            }
                        }
                    }
                    if (Parent != null)
                    {
                        int ckTrue = 0;
                        int ckFalse = 0;
                        foreach (CheckTreeViewModel item in Parent.ChildrenView)
                        {
                            // Reads the sibling fields directly, so the count includes this node's
                            // newly assigned value.
                            if (item.viewChecked == true)
                                ckTrue += 1;
                            else if (item.viewChecked == false)
                                ckFalse += 1;
                            else //如果同级的子对象有null值，直接把上一个节点清空即退出迭代
                            {
                                // One partly checked sibling is enough to make the parent partly
                                // checked.
                                Parent.ViewChecked = null;
                                return;
                            }
                        }
                        // Reachable only when the parent's ChildrenView is empty, for example if
                        // Parent was assigned without AddChild.
                        if(ckTrue==0 && ckFalse == 0)
                        {
                            Parent.ViewChecked = false;
                            return;
                        }
                        if (ckTrue > 0 && ckFalse > 0)
                        {
                            Parent.ViewChecked = null;
                            return;
                        }
                        // The parent's own setter then cascades this value back down, which
                        // changes nothing for children that already match, and continues upward.
                        if (ckTrue > 0 && ckFalse == 0)
                            Parent.ViewChecked = true;
                        else if (ckTrue == 0 && ckFalse > 0)
                            Parent.ViewChecked = false;                        
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Set by AddChild; null marks a root, and a root skips the upward step.
        /// </summary>
        public CheckTreeViewModel Parent;//父节点

        #region 

        private RelayCommand cMDCodeCheckChanged;
        public RelayCommand CMDCodeCheckChanged
        {
            get
            {
                // The command is created on first read and reused afterwards.
                if (cMDCodeCheckChanged == null)
                {
                    cMDCodeCheckChanged = new RelayCommand(PerformCMDCodeCheckChanged);
                }
                return cMDCodeCheckChanged;
            }
        }
        /// <summary>
        /// Does not change ViewChecked itself; with no CBCheckState subscribers it does nothing.
        /// </summary>
        void PerformCMDCodeCheckChanged()
        {
            if (CBCheckState != null)
                CBCheckState(this);
        }
        #endregion

        public event Action<CheckTreeViewModel> CBCheckState;

    }

}
