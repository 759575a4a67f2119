/*
 * Prepares a map level's display when it wakes. It hides the number label if the level is locked
 * and picks a child-name tag from the level number. It then activates the matching children and
 * gathers their GalaxyRotate components, which RotateThisMap and UnRotateThisMap switch on or off
 * together.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class LevelHelper : MonoBehaviour
{
    [SerializeField]
    private Text mapNumber;
    private MapLevel mapLevel;
    private Transform thisTransform;
    private string rotationObjectType;
    private List<GalaxyRotate> rotationComponents = new List<GalaxyRotate>();

    void Awake()
    {
        // Needs a MapLevel on the same GameObject, since its IsLocked and Number are read right
        // away.
        mapLevel = GetComponent<MapLevel>();

        if (mapLevel.IsLocked)
        {
            mapNumber.enabled = false;
        }

        thisTransform = transform;

        // Every third level (3, 6, 9) takes the boss tag, while level 4 gives 4 % 3 = 1 and takes
        // "RotationNormal".
        if (mapLevel.Number % 3 == 0)
        {
            rotationObjectType = "RotationBoss";
        }
        else
        {
            rotationObjectType = "RotationNormal";
        }
        GetRotationComponent();
    }


    void OnBecameVisible()
    {
    }

    void GetRotationComponent()
    {
        for (int indexI = 0; indexI < thisTransform.childCount; indexI++)
        {
            // This is a substring match, so any child whose name contains the tag is activated and
            // collected.
            if (thisTransform.GetChild(indexI).name.Contains(rotationObjectType))
            {
                thisTransform.GetChild(indexI).gameObject.SetActive(true);
                rotationComponents.Add(thisTransform.GetChild(indexI).GetComponent<GalaxyRotate>());
            }
        }
    }

    public void RotateThisMap()
    {
        if (rotationComponents != null)
        {
            foreach (GalaxyRotate galaxyRotate in rotationComponents)
            {
                galaxyRotate.enabled = true;
            }
        }
    }

    
    public void UnRotateThisMap()
    {
        if (rotationComponents != null)
        {
            foreach (GalaxyRotate galaxyRotate in rotationComponents)
            {
                galaxyRotate.enabled = false;

            }
            
        }
    }
    
}
