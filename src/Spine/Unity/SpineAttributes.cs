using UnityEngine;

namespace Spine.Unity {
	/// <summary>
	/// Allowed on fields only, and at most once on each field.
	/// </summary>
	[System.AttributeUsage(System.AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public abstract class SpineAttributeBase : PropertyAttribute {
		public bool fallbackToTextField = false;
		/// <summary>
		/// (optional) The fieldname in the editor when you want to lookup the data.</summary>
		public string dataField = string.Empty;
		/// <summary>
		/// (optional) The string that must be at the start of the values that get included in the dropdown list.</summary>
		public string startsWith = string.Empty;
		/// <summary>
		/// (optional) Specify whether the created dropdown will include an additional 'None' option.</summary>
		public bool includeNone = true;
	}

	/// <summary>
	/// This does not derive from SpineAttributeBase, so it has no dataField, startsWith or
	/// includeNone options. An empty atlasAssetField is the default.
	/// </summary>
	public class SpineAtlasRegion : PropertyAttribute {
		public string atlasAssetField;
		public SpineAtlasRegion (string atlasAssetField = "") {
			this.atlasAssetField = atlasAssetField;
		}
	}

}
