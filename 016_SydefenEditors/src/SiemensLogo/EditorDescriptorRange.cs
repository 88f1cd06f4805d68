/*
 * Declares nine integer range editors that differ only in their bounds. Each Initialize override
 * stores its minimum in m_MinValue and its maximum in m_MaxValue, and only then calls the base
 * Initialize. Changing a range means changing those two assignments and keeping them ahead of the
 * base call.
 */
using System;
using Sydefen.Definitions;

namespace Sydefen.Editors.SiemensLogo
{
    /// <summary>
    /// Minimum 0, maximum 8; the analog output editor below uses the same pair.
    /// </summary>
    public class EditorDescriptorUIntNoRegAnalogInput : EditorDescriptorIntRange
    {
        protected override void Initialize(Type AType, object value, object data)
        {
            m_MinValue = 0;
            m_MaxValue = 8;
            base.Initialize(AType, value, data);
        }
    }

    public class EditorDescriptorUIntNoRegAnalogOutput : EditorDescriptorIntRange
    {
        protected override void Initialize(Type AType, object value, object data)
        {
            m_MinValue = 0;
            m_MaxValue = 8;
            base.Initialize(AType, value, data);
        }
    }

    /// <summary>
    /// Minimum 0, maximum 64.
    /// </summary>
    public class EditorDescriptorUIntNoRegAnalogMerker : EditorDescriptorIntRange
    {
        protected override void Initialize(Type AType, object value, object data)
        {
            m_MinValue = 0;
            m_MaxValue = 64;
            base.Initialize(AType, value, data);
        }
    }

    /// <summary>
    /// Minimum 0, maximum 425.
    /// </summary>
    public class EditorDescriptorUIntNoRegVariableWord : EditorDescriptorIntRange
    {
        protected override void Initialize(Type AType, object value, object data)
        {
            m_MinValue = 0;
            m_MaxValue = 425;
            base.Initialize(AType, value, data);
        }
    }

    /// <summary>
    /// Minimum 0, maximum 24.
    /// </summary>
    public class EditorDescriptorUIntNoRegDigitalInput : EditorDescriptorIntRange
    {
        protected override void Initialize(Type AType, object value, object data)
        {
            m_MinValue = 0;
            m_MaxValue = 24;
            base.Initialize(AType, value, data);
        }
    }

    /// <summary>
    /// Minimum 0, maximum 255, which is also the largest value a byte holds.
    /// </summary>
    public class EditorDescriptorUIntDeviceId : EditorDescriptorIntRange
    {
        protected override void Initialize(Type AType, object value, object data)
        {
            m_MinValue = 0;
            m_MaxValue = 255;
            base.Initialize(AType, value, data);
        }
    }

    /// <summary>
    /// Minimum 0, maximum 3600.
    /// </summary>
    public class EditorDescriptorUIntRangeDelay : EditorDescriptorIntRange
    {
        protected override void Initialize(Type AType, object value, object data)
        {
            m_MinValue = 0;
            m_MaxValue = 3600;
            base.Initialize(AType, value, data);
        }
    }

    /// <summary>
    /// One of only two editors here whose minimum is not 0: the bounds are 1 and 30.
    /// </summary>
    public class EditorDescriptorUIntRangePingCheckInterval : EditorDescriptorIntRange
    {
        protected override void Initialize(Type AType, object value, object data)
        {
            m_MinValue = 1;
            m_MaxValue = 30;
            base.Initialize(AType, value, data);
        }
    }    
    
    /// <summary>
    /// Minimum 50, maximum 10000.
    /// </summary>
    public class EditorDescriptorUIntRangeTimeout : EditorDescriptorIntRange
    {
        protected override void Initialize(Type AType, object value, object data)
        {
            m_MinValue = 50;
            m_MaxValue = 10000;
            base.Initialize(AType, value, data);
        }
    }

}
