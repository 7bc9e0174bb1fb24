using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.Source.DataControl.Base
{
	/// <summary>
    /// Base Data control container
    /// </summary>
	public class BaseDataContainer : ScriptableObject {
		/// <summary>
		/// Workaround Cause in the start of the application Unity doesn't initialize ScriptableObject instances by design
		/// </summary>
		public virtual void initializeContainer() {} 
		/// <summary>
		/// Workaround to handle object's visual changes in scritableObject way
		/// </summary>
		public virtual void updateEditor() { }
        /// <summary>
        /// Default method for saving data inside the container;
        /// </summary>
		public virtual void saveContainer() {}
		/// <summary>
		/// Default method for loading data inside the container;
		/// </summary>
		public virtual void loadContainer() {}
        /// <summary>
        /// Creates the initial saved data
        /// </summary>
		public virtual void createContainerData() {}
    }
}
