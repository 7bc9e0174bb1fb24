using UnityEngine;


/// <summary>
/// traffic class for visualize only wheels rotation when car is moving
/// </summary>
namespace Assets.Source.Traffic
{
    public class TrafficWheelRotator : MonoBehaviour
    {
        // is this wheel on the right side of the car or left
        public bool isRightWheel = false;
 
        private float _multiplier = 10.0f;
 
        private Vector3 wheelRotation = Vector3.zero;

        void Update()
        {
            SpinWheel(50);
        }
        // spin wheel by rotation speed
        // rotation speed is based on car speed
        public void SpinWheel(float rotationSpeed)
        {
            float speed = rotationSpeed * Time.deltaTime * _multiplier;
            
            if (isRightWheel)
            {
                wheelRotation.x = speed * -1;
            }
            else
            {
                wheelRotation.x = speed;
            }
            
            transform.Rotate(wheelRotation, Space.Self);
        }
    }
}
