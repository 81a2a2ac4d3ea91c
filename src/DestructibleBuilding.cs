/*
 * Breaks a building into loose physics pieces when it is destroyed. Setup, run from the editor,
 * turns every descendant into a hidden kinematic piece with a convex MeshCollider and a
 * DestructibleBuildingPart, and lists their Rigidbodies. Clear strips those components again.
 * DestroyObject hides the intact mesh, wakes and throws each listed piece and spawns a limited
 * number of effects. It then notifies ancestors by message and listeners by event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class DestructibleBuilding : DestructibleObject
{
    [SerializeField]
    private List<Rigidbody> _childs = new List<Rigidbody>();

    [SerializeField]
    private GameObject _destructionEffect;

    [SerializeField]
    private ParticleSystem _addParticles;

    private Transform[] _childsTransforms;

    [SerializeField]
    private int _maxParticles;

    public Action<DestructibleBuilding> OnDestroyBuilding;

    [ContextMenu("Destroy")]
    public override void DestroyObject()
    {
        // With this guard, a repeated call neither throws the pieces again nor resends the
        // notifications.
        if (IsDead)
        {
            return;
        }
        base.DestroyObject();
        // The intact renderer and collider are switched off, so only the freed pieces stay visible
        // and solid.
        GetComponent<MeshRenderer>().enabled = false;
        GetComponent<MeshCollider>().enabled = false;

        var effectsCount = 0;

        foreach (var child in _childs)
        {
            if (child != null)
            {
                child.gameObject.SetActive(true);
                child.useGravity = true;
                child.isKinematic = false;
                // onUnitSphere has length 1, and dropping y leaves at most 1, so the horizontal
                // impulse is at most the piece's mass; for a 1000-mass piece this is a speed
                // change of at most 1.
                child.AddForce(Vector3.Scale(Random.onUnitSphere * child.mass, new Vector3(1.0f, 0.0f, 1.0f)), ForceMode.Impulse);
                child.AddTorque(Random.onUnitSphere * child.mass, ForceMode.Impulse);

                // The collider's bounds place the effects; Setup gives every piece a MeshCollider.
                var meshCollider = child.GetComponent<MeshCollider>();

                // Effects appear only above quality level 1 and for the first _maxParticles
                // pieces; e.g. with _maxParticles 3 and ten pieces, only the first three get
                // effects.
                if (GTAQualitySettingsParams.SavedQualitySetting > 1 && effectsCount < _maxParticles)
                {
                    if (_destructionEffect)
                    {
                        var effect = Instantiate(_destructionEffect, meshCollider.bounds.center, Quaternion.identity);
                        Destroy(effect.gameObject, 10);
                    }

                    if (_addParticles)
                    {
                        // Parented to the piece so the particles follow it, with the shape
                        // emitting from the piece's MeshRenderer; removed one second after the
                        // system's duration.
                        var particles = Instantiate(_addParticles, meshCollider.bounds.center, Quaternion.identity, child.transform);
                        var shape = particles.shape;
                        shape.shapeType = ParticleSystemShapeType.MeshRenderer;
                        shape.meshRenderer = child.GetComponent<MeshRenderer>();
                        
                        
                        Destroy(particles.gameObject, particles.main.duration + 1.0f);
                    }
                    ++effectsCount;
                }
            }
        }
        
        
        // Calls OnDestroyBuilding on this object and its ancestors; DontRequireReceiver means no
        // error when none has the method.
        SendMessageUpwards("OnDestroyBuilding", this, SendMessageOptions.DontRequireReceiver);

        if (OnDestroyBuilding != null)
        {
            OnDestroyBuilding(this);
        }
        


    }

    [ContextMenu("Setup")]
    public void Setup()
    {
        _childs.Clear();
        // Includes inactive objects at every depth, so nested meshes become pieces too; the root
        // itself is skipped below.
        _childsTransforms = gameObject.GetComponentsInChildren<Transform>(true);

        foreach (var t in _childsTransforms)
        {
            if (t != transform)
            {
                var meshCollider = t.GetComponent<MeshCollider>();
                if (!meshCollider)
                {
                    meshCollider = t.gameObject.AddComponent<MeshCollider>();
                }
                meshCollider.convex = true;

                var rb = t.GetComponent<Rigidbody>();
                if (!rb)
                {
                    rb = t.gameObject.AddComponent<Rigidbody>();
                }
                rb.isKinematic = true;
                rb.useGravity = false;
                rb.mass = 1000.0f;

                // AddComponent runs on every call, even when the part already has one; Clear
                // removes all copies.
                t.gameObject.AddComponent<DestructibleBuildingPart>();

                _childs.Add(t.GetComponent<Rigidbody>());

                // Pieces start inactive and stay hidden until DestroyObject activates them.
                t.gameObject.SetActive(false);
            }
        }
    }
    
    [ContextMenu("Clear")]
    public void Clear()
    {
        // Only the components Setup added are removed; the objects stay inactive, and _childs
        // entries then compare equal to null, which DestroyObject's null check skips.
        var childTransforms = gameObject.GetComponentsInChildren<Transform>(true);

        foreach (var t in childTransforms)
        {
            if (t != transform)
            {
                var meshColliders = t.GetComponents<MeshCollider>();

                foreach (var col in meshColliders)
                {
                    DestroyImmediate(col);
                }

                var rbs = t.GetComponents<Rigidbody>();

                foreach (var rb in rbs)
                {
                    DestroyImmediate(rb);
                }

                var parts = t.GetComponents<DestructibleBuildingPart>();

                foreach (var part in parts)
                {
                    DestroyImmediate(part);
                }
            }
        }
    }

    
    [ContextMenu("Test Damage")]
    public void TestDamage()
    {
        // Deals a quarter of max health per call; if the mask accepts the default damage type and
        // _destroyOnDeath is set, the fourth call destroys the building.
        TakeDamage(_maxHealth * 0.25f);
    }
}
