/*
 * Cardiology settings type that adds nothing to the base measurement settings. Its constructor has
 * no body of its own.
 */
using System;

using Melbelor.ZAF.Base.Service.DataClasses_1;
using Melbelor.ZAF.Base.Service;

namespace Melbelor.ZAF.Cardiology.Service.DataClasses_1
{
    [Serializable]
    public class NZCCrdSCardiologySettings1:NZCBaseSMeasurementSettingsBase1
    {
        #region Constructor(s)

        public NZCCrdSCardiologySettings1()
        {
            
        }

        #endregion
    }
}
