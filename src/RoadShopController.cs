/*
 * An empty MonoBehaviour; attaching it adds no fields or behaviour.
 */
using UnityEngine;
using I2.Loc;

public class RoadShopController : MonoBehaviour {

}
