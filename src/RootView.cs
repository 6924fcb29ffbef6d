/*
 * Declares a view group subclass whose constructor adds no behaviour.
 */
namespace Shared {
	class RootView : ViewGroup {
		public RootView() {

		}
	}
}
