// Stands in for the tweening package whose namespaces the scripts import (DG and DG.Tweening).
// The scripts call nothing from it, so it only makes the two namespaces exist.

namespace DG {

	/// <summary>
	/// Placeholder: a namespace exists for other assemblies only if it holds a type.
	/// </summary>
	internal static class Placeholder {
	}
}

namespace DG.Tweening {

	/// <summary>
	/// Placeholder: a namespace exists for other assemblies only if it holds a type.
	/// </summary>
	internal static class Placeholder {
	}
}
