/*
 * Declares an internal interface whose only member is a parameterless init.
 */
using UnityEngine;

namespace SDK.Common{
	internal interface CoreClient{
		void init();
	}
}
