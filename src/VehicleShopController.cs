/*
 * Builds the shop display model for one vehicle type from the left and right prefabs supplied by
 * vanDammeNodeController, and plays its idle clip. VehicleType and vanDammeNodeController must be
 * set before SetVehicleModel, which also refreshes the inherited vertex colour and PigsController
 * lists so they include the new children.
 */
using UnityEngine;

public class VehicleShopController : GameObjectShopController
{
    public AnimationClip vehicleIdleClip;
    public vehicleType VehicleType;
    private TrackController leftVehicle;
    private TrackController rightVehicle;

    public void SetVehicleModel()
    {
        GameObject vehicleLeftPref = vanDammeNodeController.GetVehiclePrefab(VehicleType, true);
        GameObject vehicleRightPref = vanDammeNodeController.GetVehiclePrefab(VehicleType, false);
        leftVehicle = (Instantiate(vehicleLeftPref)).GetComponent<TrackController>();
        rightVehicle = (Instantiate(vehicleRightPref)).GetComponent<TrackController>();
        leftVehicle.transform.SetParent(transform);
        rightVehicle.transform.SetParent(transform);
        // Copying the prefab's local offset places each copy under this node as the prefab was
        // laid out; copying the name drops Unity's (Clone) suffix.
        leftVehicle.transform.localPosition = vehicleLeftPref.transform.localPosition;
        rightVehicle.transform.localPosition = vehicleRightPref.transform.localPosition;
        leftVehicle.name = vehicleLeftPref.name;
        rightVehicle.name = vehicleRightPref.name;
        
        vertexColorSetters = GetComponentsInChildren<SetVertexColor>();
        // Default colours are saved per setter, index for index, before any recolouring.
        startVertexColors = new Color[vertexColorSetters.Length];
        for (int i = 0; i < vertexColorSetters.Length; i++)
        {
            startVertexColors[i] = vertexColorSetters[i].DeffaultColor;
        }
        pigsControllers = GetComponentsInChildren<PigsController>();
        
        // Colliders and rigidbodies are removed so the display copies take no part in physics;
        // Destroy takes effect at the end of the frame.
        var bc1 = leftVehicle.GetComponents<BoxCollider>();
        var bc2 = rightVehicle.GetComponents<BoxCollider>();
        for (int i = 0; i < bc1.Length; i++)
        {
            Destroy(bc1[i]);
        }
        for (int i = 0; i < bc2.Length; i++)
        {
            Destroy(bc2[i]);
        }

        var rb1 = leftVehicle.GetComponents<Rigidbody>();
        var rb2 = rightVehicle.GetComponents<Rigidbody>();
        for (int i = 0; i < rb1.Length; i++)
        {
            Destroy(rb1[i]);
        }
        for (int i = 0; i < rb2.Length; i++)
        {
            Destroy(rb2[i]);
        }
    }
    /// <summary>
    /// Plays a clip by name, so that clip must already be registered on this object's Animation
    /// component.
    /// </summary>
    public void Idle()
    {
        gameObject.GetComponent<Animation>().Play("vanDammIdle");
    }
}
