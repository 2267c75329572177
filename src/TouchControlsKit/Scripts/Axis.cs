/*
 * Keeps one serializable float axis reading, which outside code can change only through the
 * SetRoundedValue methods and can read through value or any ReadAxisValue method. Each setter
 * widens the input to double, rounds it with System.Math.Round to a fixed number of decimals and
 * casts it back to float. When enabled is false, the setter stores 0 instead. The setters differ
 * only in that digit count, so callers choose the precision by choosing the method.
 */
using UnityEngine;

namespace TouchControlsKit {
    /// <summary>
    /// Axis.
    /// </summary>
    [System.Serializable]
    public sealed class Axis {
        #region Constants
        public const int DIGITS = 2;
        #endregion

        #region Private Attributes
        /// <summary>
        /// Starts at 0 and changes only through the private value setter, so a new Axis reads 0
        /// until a setter runs.
        /// </summary>
        private float _value = 0f; 
        #endregion

        #region Public Attributes
        /// <summary>
        /// Inverse?
        /// </summary>
        public bool inverse;

        /// <summary>
        /// Enabled?
        /// </summary>
        public bool enabled = true;
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets the axis value.
        /// </summary>
        public float value {
            get { return _value; }
            // Private, so every write goes through the enabled check and rounding in the setters
            // below.
            private set { _value = value; }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// All twenty-three readers return the stored value unchanged, so any one of them gives the
        /// same result.
        /// </summary>
        public float ReadAxisValue1() { return _value; }

        public float ReadAxisValue2() { return _value; }

        public float ReadAxisValue3() { return _value; }

        public float ReadAxisValue4() { return _value; }

        public float ReadAxisValue5() { return _value; }

        public float ReadAxisValue6() { return _value; }

        public float ReadAxisValue7() { return _value; }

        public float ReadAxisValue8() { return _value; }

        public float ReadAxisValue9() { return _value; }

        public float ReadAxisValue10() { return _value; }

        public float ReadAxisValue11() { return _value; }

        public float ReadAxisValue12() { return _value; }

        public float ReadAxisValue13() { return _value; }

        public float ReadAxisValue14() { return _value; }

        public float ReadAxisValue15() { return _value; }

        public float ReadAxisValue16() { return _value; }

        public float ReadAxisValue17() { return _value; }

        public float ReadAxisValue18() { return _value; }

        public float ReadAxisValue19() { return _value; }

        public float ReadAxisValue20() { return _value; }

        public float ReadAxisValue21() { return _value; }

        public float ReadAxisValue22() { return _value; }

        public float ReadAxisValue23() { return _value; }

        public void SetRoundedValueA(float newValue) {
            // Rounds to 3 decimals, as H, I, P and S also do; 0.12345f yields 0.123. When
            // disabled, newValue is discarded and 0 is stored.
            value = enabled ? (float)System.Math.Round(newValue, 3) : 0f;
        }

        public void SetRoundedValueB(float newValue) {
            // Rounds to 6 decimals, as K and Q also do; float holds only about 7 significant
            // digits, so the cast back can show small representation error.
            value = enabled ? (float)System.Math.Round(newValue, 6) : 0f;
        }

        public void SetRoundedValueC(float newValue) {
            // Rounds to 8 decimals, as M and W also do; 1.5f comes back unchanged, while
            // magnitudes below 0.000000005 become 0.
            value = enabled ? (float)System.Math.Round(newValue, 8) : 0f;
        }

        public void SetRoundedValueD(float newValue) {
            // Rounds to 5 decimals, as J and O also do; 1.234567f gives 1.23457.
            value = enabled ? (float)System.Math.Round(newValue, 5) : 0f;
        }

        public void SetRoundedValueE(float newValue) {
            // Rounds to 4 decimals, as F, R and V also do; 0.56789f becomes 0.5679.
            value = enabled ? (float)System.Math.Round(newValue, 4) : 0f;
        }

        public void SetRoundedValueF(float newValue) {
            value = enabled ? (float)System.Math.Round(newValue, 4) : 0f;
        }

        public void SetRoundedValueG(float newValue) {
            // Rounds to a whole number, as N and U also do, with midpoints going to even: 2.5
            // gives 2, 3.5 gives 4, and -0.6 gives -1.
            value = enabled ? (float)System.Math.Round(newValue, 0) : 0f;
        }

        public void SetRoundedValueH(float newValue) {
            value = enabled ? (float)System.Math.Round(newValue, 3) : 0f;
        }

        public void SetRoundedValueI(float newValue) {
            value = enabled ? (float)System.Math.Round(newValue, 3) : 0f;
        }

        public void SetRoundedValueJ(float newValue) {
            value = enabled ? (float)System.Math.Round(newValue, 5) : 0f;
        }

        public void SetRoundedValueK(float newValue) {
            value = enabled ? (float)System.Math.Round(newValue, 6) : 0f;
        }

        public void SetRoundedValueL(float newValue) {
            // Rounds to 1 decimal, as T also does; 0.25f is exact in binary, so it is a true
            // midpoint and rounds to even, giving 0.2.
            value = enabled ? (float)System.Math.Round(newValue, 1) : 0f;
        }

        public void SetRoundedValueM(float newValue) {
            value = enabled ? (float)System.Math.Round(newValue, 8) : 0f;
        }

        public void SetRoundedValueN(float newValue) {
            value = enabled ? (float)System.Math.Round(newValue, 0) : 0f;
        }

        public void SetRoundedValueO(float newValue) {
            value = enabled ? (float)System.Math.Round(newValue, 5) : 0f;
        }

        public void SetRoundedValueP(float newValue) {
            value = enabled ? (float)System.Math.Round(newValue, 3) : 0f;
        }

        public void SetRoundedValueQ(float newValue) {
            value = enabled ? (float)System.Math.Round(newValue, 6) : 0f;
        }

        public void SetRoundedValueR(float newValue) {
            value = enabled ? (float)System.Math.Round(newValue, 4) : 0f;
        }

        public void SetRoundedValueS(float newValue) {
            value = enabled ? (float)System.Math.Round(newValue, 3) : 0f;
        }

        public void SetRoundedValueT(float newValue) {
            value = enabled ? (float)System.Math.Round(newValue, 1) : 0f;
        }

        public void SetRoundedValueU(float newValue) {
            value = enabled ? (float)System.Math.Round(newValue, 0) : 0f;
        }

        public void SetRoundedValueV(float newValue) {
            value = enabled ? (float)System.Math.Round(newValue, 4) : 0f;
        }

        public void SetRoundedValueW(float newValue) {
            // Every setter overwrites the stored value, so calling any of them while enabled is
            // false clears an earlier reading to 0.
            value = enabled ? (float)System.Math.Round(newValue, 8) : 0f;
        }
        #endregion
    } 
}
