using System;

namespace TordeRel.InAppStore
{
	/// <summary>
	/// One product the game sells. Id and consumable come from the inspector; the implementation
	/// sets info and purchased at run time.
	/// </summary>
	[Serializable]
	public class InAppStoreProduct
	{
		public string productID;
		public bool consumable;

		/// <summary>
		/// Owned; for a non-consumable this stays true once bought or restored.
		/// </summary>
		[NonSerialized]
		public bool purchased;

		/// <summary>
		/// Null until the store described the product, or when it does not know it.
		/// </summary>
		[NonSerialized]
		public InAppStoreProductInfo info;
	}
}
