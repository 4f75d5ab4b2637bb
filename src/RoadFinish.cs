/*
 * RoadItem subtype that NewMapRoad adds to the road's finish piece.
 */
using UnityEngine;
using Plugin.ARPG;
using Data;

public class RoadFinish : RoadItem
{
    void OnCollisionEnter(Collision collision)
    {

    }

    void OnTriggerEnter(Collider other)
    {

    }
}
