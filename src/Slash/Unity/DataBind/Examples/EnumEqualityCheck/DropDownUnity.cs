using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Slash.Unity.DataBind.Examples.EnumEqualityCheck
{
    /// <summary>
    ///   Component that allows to expand / retract the dropdown list.
    /// </summary>
    public class DropDownUnity : MonoBehaviour
    {
        #region Public Fields

        /// <summary>
        ///   If true, expands the list on start.
        /// </summary>
        public bool IsExpanded;

        /// <summary>
        ///   Rect transform that is shown when the list is expanded.
        /// </summary>
        public RectTransform List;

        #endregion

        #region Public Methods and Operators

        public void SetExpand(bool isExpanded)
        {
            // The flag is stored first because UpdateList reads the field.
            this.IsExpanded = isExpanded;
            this.UpdateList();
        }

        public void ToggleExpand()
        {
            this.IsExpanded = !this.IsExpanded;
            this.UpdateList();
        }

        #endregion

        #region Methods

        /// <summary>
        ///   Expands list on start if wanted.
        /// </summary>
        protected void Start()
        {
            // Applies the serialized IsExpanded once at start, so the list matches it from the
            // first frame.
            this.UpdateList();
        }

        #endregion

        #region Private Methods

        /// <summary>
        ///   Updates activeness of list from expanded property.
        /// </summary>
        private void UpdateList()
        {
            // Without a List assigned, the flag still changes but nothing is shown or hidden.
            if (this.List != null)
            {
                this.List.gameObject.SetActive(this.IsExpanded);
            }
        }

        #endregion
    }
}
