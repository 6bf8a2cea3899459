/*
 * Holds one blood-glucose reading for a logbook entry: the event and energy-level qualifiers, the
 * value, an emotional state and a control indicator. The constructor fixes all of these except the
 * control indicator, which SetControlIndicator can replace later. The nested EEnergyLevel and
 * EEmotionalState classes are string-valued enum substitutes. Each has a fixed set of static
 * instances, and its internal constructor lets only this assembly create more.
 */
using Telvimex.AccuChekConnect.Core.Web.Model;

namespace Telvimex.AccuChekConnect.Core.Web.LogbookEntry
{
    public class BG
    {
        /// <summary>
        /// Null when the reading carries no value.
        /// </summary>
        private readonly decimal? bgValue;
        private readonly EEmotionalState emotionalState;
        /// <summary>
        /// Typed as a qualifier rather than as the nested EEnergyLevel, so callers pass the
        /// qualifier directly.
        /// </summary>
        private readonly e_ResultQualifier? energyLevel;
        private readonly e_ResultQualifier? bgEvent;
        /// <summary>
        /// The only mutable field; the constructor sets it through the same setter that later
        /// callers use.
        /// </summary>
        private EControlIndicator _controlIndicator;

        public BG(e_ResultQualifier? bgEvent, decimal? bgValue, EEmotionalState emotionalState, e_ResultQualifier? energyLevel, 
            EControlIndicator cIndicator)
        {
            this.bgEvent = bgEvent;
            this.bgValue = bgValue;
            this.emotionalState = emotionalState;
            this.energyLevel = energyLevel;
            SetControlIndicator(cIndicator);
        }

        public virtual e_ResultQualifier? GetBgEvent()
        {
            return bgEvent;
        }

        public virtual decimal? GetBgValue()
        {
            return bgValue;
        }

        public virtual EEmotionalState GetEmotionalState()
        {
            return emotionalState;
        }

        public virtual e_ResultQualifier? GetEnergyLevel()
        {
            return energyLevel;
        }

        public virtual EControlIndicator GetControlIndicator()
        {
            return _controlIndicator;
        }

        public void SetControlIndicator(EControlIndicator controlIndicator)
        {
            _controlIndicator = controlIndicator;
        }

        /// <summary>
        /// Each instance wraps a qualifier-style string such as "cdf.resq.state.energy.low". Equals
        /// is not overridden, so two instances are equal only when they are the same static field.
        /// </summary>
        public sealed class EEnergyLevel
        {
            private readonly string value;

            public string Value()
            {
                return value;
            }

            internal EEnergyLevel(string v)
            {@value = v;}

            
public static readonly EEnergyLevel Low = new EEnergyLevel("cdf.resq.state.energy.low");
        
            
public static readonly EEnergyLevel MediumLow = new EEnergyLevel("cdf.resq.state.energy.medium.low");
        
            
public static readonly EEnergyLevel Medium = new EEnergyLevel("cdf.resq.state.energy.medium");
        
            
public static readonly EEnergyLevel MediumHigh = new EEnergyLevel("cdf.resq.state.energy.medium.high");
        
            
public static readonly EEnergyLevel High = new EEnergyLevel("cdf.resq.state.energy.high");
        }

        /// <summary>
        /// The values are the plain words themselves, so Happy yields "Happy". The BG constructor
        /// takes this argument without a check, so a BG can hold null here.
        /// </summary>
        public sealed class EEmotionalState
        {
            private readonly string value;

            public string Value()
            {
                return value;
            }
            internal EEmotionalState(string v)
            {@value = v;}

            
public static readonly EEmotionalState Happy = new EEmotionalState("Happy");
        
            
public static readonly EEmotionalState Sad = new EEmotionalState("Sad");
        
            
public static readonly EEmotionalState Confused = new EEmotionalState("Confused");
        
            
public static readonly EEmotionalState Guided = new EEmotionalState("Guided");
        
            
public static readonly EEmotionalState Scared = new EEmotionalState("Scared");
        
            
public static readonly EEmotionalState Calm = new EEmotionalState("Calm");
        
            
public static readonly EEmotionalState Supported = new EEmotionalState("Supported");
        
            
public static readonly EEmotionalState Frustrated = new EEmotionalState("Frustrated");
        
            
public static readonly EEmotionalState Worried = new EEmotionalState("Worried");
        
            
public static readonly EEmotionalState Positive = new EEmotionalState("Positive");
        }
    }
}
