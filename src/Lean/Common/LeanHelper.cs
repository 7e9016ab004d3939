using UnityEngine;

namespace Lean.Common
{
	public static class LeanHelper
	{
		public const string HelpUrlPrefix     = "http://lean-docs.example/Documentation/";
		public const string ComponentPathPrefix = "Lean/"; // Note that this ends with a / so it goes into a sub-menu

		/// <summary>This method allows you to easily dampen a value based on an elapsed value.</summary>
		public static float DampenFactor(float dampening, float elapsed)
		{
			// A negative dampening gives factor 1, so the value jumps straight to its target.
			if (dampening < 0.0f)
			{
				return 1.0f;
			}

			// Frame-rate independent, e.g. dampening 10 over 0.1 s gives 1 - e^-1, about 0.63.
			return 1.0f - Mathf.Exp(-dampening * elapsed);
		}

		/// <summary>This allows you to quickly delete the specified object.</summary>
		public static T Destroy<T>(T o)
			where T : Object
		{
			if (o != null)
			{
				Object.Destroy(o);
			}

			// Always returns null, so callers can write field = Destroy(field).
			return (default(T));
		}
	}
}
