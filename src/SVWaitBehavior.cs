/*
 * A behavior that only sets its type to wait and adds no steps.
 */
using UnityEngine;

public class SVWaitBehavior : BaseStoreVisitorBehavior {

	//构造方法
	public SVWaitBehavior() {
		type = StoreVisitorBehaviorType.wait;
	}
}
