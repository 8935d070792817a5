/*
 * Two battle events. GameToViewEvent hands a GameToViewInfo to view code, and
 * ItemEnableStatusEventArgs reports whether an item id is enabled. Each class computes its EventId
 * from its own type's hash, and its Id override returns that value.
 */
using GameFramework.Event;
using UnityEngine;

namespace BralaVik
{
    /// <summary>
    /// 战斗触发镜头动作事件
    /// </summary>
    public class GameToViewEvent : GameEventArgs
    {
        /// <summary>
        /// 战斗界面初始化，通知加载的菜单 userData:entityid
        /// </summary>
        /// <param name="userData"></param>
        public GameToViewEvent(GameToViewInfo userData)
        {
            // viewInfo has a public setter, so unlike most events here, a handler can replace it
            // after construction.
            viewInfo = userData;
        }

        /// <summary>
		/// viewInfo.
		/// </summary>
		public GameToViewInfo viewInfo { get; set; }

        public override void Clear()
        {
        }

        public override int Id
        {
            get { return EventId; }
        }

        public static readonly int EventId = typeof(GameToViewEvent).GetHashCode();
    }

    public class ItemEnableStatusEventArgs : GameEventArgs
    {
        public int ItemID;
        public bool Enable;
        public ItemEnableStatusEventArgs(int itemID, bool enable)
        {
            this.ItemID = itemID;
            this.Enable = enable;
        }
        
        public override void Clear()
        {

        }

        public override int Id
        {
            get { return EventId; }
        }

        public static readonly int EventId = typeof(ItemEnableStatusEventArgs).GetHashCode();
    }
}
