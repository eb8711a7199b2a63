/*
 * Moves an enemy through a list of points, heading for one index at a time and advancing once
 * within 0.2 units of it. SetPath must run after Enemy is set, as it reads the enemy's speed. Past
 * the last point, Update restarts at index 11 when Loop is set; otherwise it destroys the object
 * and calls Enemy.Destruction, at once in rotation mode or after drifting below y = -8.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FollowThePath : MonoBehaviour
{
    [HideInInspector]
    Vector3[] _paths;
    [HideInInspector]
    public Enemy Enemy;
    [HideInInspector]
    public bool Loop;
    [HideInInspector]
    public bool RotationByPath;
    int _targetPath;
    float _speed;

    Vector3 _velocity;
    Vector3 _dir = Vector3.zero;

    /// <summary>
    /// Needs at least one transform; with one, index 1 is already past the end, so Update goes
    /// straight to the end-of-path branch.
    /// </summary>
    public void SetPath(Transform[] transforms, bool isFlipHorizontal)
    {
        _paths = new Vector3[transforms.Length];
        for (int i = 0; i < _paths.Length; i++)
        {
            _paths[i] = transforms[i].position;
            if (isFlipHorizontal)
            {
                // Mirroring negates x only: (3, 2, 0) becomes (-3, 2, 0).
                _paths[i] = new Vector3(_paths[i].x * -1, _paths[i].y, _paths[i].z);
            }
        }

        if (_paths.Length > 1)
            _paths = CreatePoints(_paths);

        // The object jumps to the first smoothed sample, which lies just after the first given
        // point.
        transform.position = _paths[0];
        _targetPath = 1;
        _speed = Enemy.CharacterInfo.Speed;
        if (_targetPath < _paths.Length)
            _velocity =
                (_paths[_targetPath] - transform.position).normalized * _speed;
    }

    public Vector3[] GetPaths()
    {
        return _paths;
    }

    /// <summary>
    /// Keeps points as given, leaves the object in place and starts at index 11, so the first
    /// eleven are never targeted.
    /// </summary>
    public void SetPath(Vector3[] paths, bool isFlipHorizontal)
    {
        _paths = new Vector3[paths.Length];
        for (int i = 0; i < _paths.Length; i++)
        {
            _paths[i] = paths[i];
            if (isFlipHorizontal)
            {
                _paths[i] = new Vector3(_paths[i].x * -1, _paths[i].y, _paths[i].z);
            }
        }

        _targetPath = 11;

        _speed = Enemy.CharacterInfo.Speed;
        if (_targetPath < _paths.Length)
            _velocity =
                (_paths[_targetPath] - transform.position).normalized * _speed;
    }

    /// <summary>
    /// Restarts at index 11 from wherever the object is; with eleven or fewer points nothing is
    /// targeted, so when Loop is set Update calls this again each frame.
    /// </summary>
    public void SetLoop()
    {
        _targetPath = 11;
        if (_targetPath < _paths.Length)
            _velocity =
                (_paths[_targetPath] - transform.position).normalized * _speed;
    }

    float Distance(Vector2 pos1, Vector2 pos2)
    {
        return Mathf.Sqrt((pos1.x - pos2.x) * (pos1.x - pos2.x) + (pos1.y - pos2.y) * (pos1.y - pos2.y));
    }

    float Distance(Vector2 pos1)
    {
        return Mathf.Sqrt((pos1.x) * (pos1.x) + (pos1.y) * (pos1.y));
    }

    void Update()
    {
        if (_targetPath < _paths.Length)
        {
            if (RotationByPath)
            {
                transform.position -= transform.up.normalized * _speed * Time.deltaTime;
                _dir = _paths[_targetPath] - transform.position;
                float rz = Utilss.AngleBetweenVectors(_dir.normalized, Vector2.down);
                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0, 0, rz), 0.5f);


                if (Distance(_dir) < .2f)
                {
                    _targetPath++;
                }
            }
            else
            {
                // Moves by last frame's velocity, then re-aims it at the current target point.
                transform.position += _velocity * Time.deltaTime;
                _dir = _paths[_targetPath] - transform.position;
                _velocity = _dir.normalized * _speed;
                // Targets below index 11 are approached at double speed unless the enemy is a
                // Boss.
                if (_targetPath < 11)
                {
                    if (!(Enemy is Boss))
                    {
                        _velocity = _velocity * 2;
                    }
                }

                if (Distance(_dir) < .2f)
                {
                    _targetPath++;
                }
            }
        }
        else if (Loop)
        {
            SetLoop();
        }
        else
        {
            if (RotationByPath)
            {
                Destroy(gameObject);
                Enemy.Destruction();
                return;
            }

            if (!RotationByPath)
            {
                transform.position -= transform.up.normalized * _speed * Time.deltaTime;
                if (transform.position.y < -8)
                {
                    Destroy(gameObject);
                    Enemy.Destruction();
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Interpolates a Vector3 array with a 0 to 1 float value.
    /// </summary>
    Vector3 Interpolate(Vector3[] path, float t)
    {
        int length = path.Length - 3;
        // Example: 6 points give 3 segments; t = 0.5 maps to node 1, u = 0.5, blending points 1 to
        // 4, and t = 1 is clamped to node 2, u = 1.
        int node = Mathf.Min(Mathf.FloorToInt(t * length), length - 1);
        float u = t * length - node;

        Vector3 a = path[node];
        Vector3 b = path[node + 1];
        Vector3 c = path[node + 2];
        Vector3 d = path[node + 3];

        return .5f * ((-a + 3f * b - 3f * c + d) * (u * u * u)
                + (2f * a - 5f * b + 4f * c - d) * (u * u) + (-a + c) * u + 2f * b);
    }

    Vector3[] CreatePoints(Vector3[] path)
    {
        int addPoints = 2;

        Vector3[] basePath = path;

        Vector3[] createdPath = new Vector3[basePath.Length + addPoints];
        Array.Copy(basePath, 0, createdPath, 1, basePath.Length);

        // Each end gets an extra control point mirrored through the end point, e.g. points
        // (0,0),(1,0) give (-1,0) before them.
        createdPath[0] = createdPath[1] + (createdPath[1] - createdPath[2]);
        createdPath[createdPath.Length - 1] = createdPath[createdPath.Length - 2] + (createdPath[createdPath.Length - 2] - createdPath[createdPath.Length - 3]);
        
        // When the path closes on itself, the end control points wrap to the neighbours across the
        // join so the curve stays smooth there.
        if (createdPath[1] == createdPath[createdPath.Length - 2])
        {
            Vector3[] tmpCreatedPath = new Vector3[createdPath.Length];
            Array.Copy(createdPath, tmpCreatedPath, createdPath.Length);
            tmpCreatedPath[0] = tmpCreatedPath[tmpCreatedPath.Length - 3];
            tmpCreatedPath[tmpCreatedPath.Length - 1] = tmpCreatedPath[2];
            createdPath = new Vector3[tmpCreatedPath.Length];
            Array.Copy(tmpCreatedPath, createdPath, tmpCreatedPath.Length);
        }
        List<Vector3> Points = new List<Vector3>();

        // Ten samples per padded point, e.g. 4 given points give 60; i starts at 1, so t = 0 is
        // never sampled.
        int SmoothAmount = createdPath.Length * 10;

        for (int i = 1; i <= SmoothAmount; i++)
        {
            Points.Add(Interpolate(createdPath, i / (float)SmoothAmount));
        }
        return Points.ToArray();
    }
}
