using System;
using UnityEngine;
using UnityEngine.PostProcessing;

/// <summary>
/// The sample components in a small scene built in code: a wheel spun by the arrow keys with a
/// motion blur material, a mover, a camera circling the mover, and a rotator.
/// </summary>
public static class Samples
{
    public const string WheelShader = "Samples/Motion Blur/Wheel";
    public const float FrameTime = 0.02f;

    public static MaterialFactory Factory;
    public static ExampleWheelController Wheel;
    public static MoveMe Mover;
    public static CameraMouseRotate Orbit;
    public static SimpleObjectRotateC Rotator;

    static readonly int s_MotionAmount = Shader.PropertyToID("_MotionAmount");

    public static void Build()
    {
        Host.Clear();
        Host.DeclareShader(WheelShader);
        Factory = new MaterialFactory();

        var wheel = new GameObject("Wheel");
        wheel.AddComponent<Rigidbody>();
        var renderer = wheel.AddComponent<Renderer>();
        renderer.material = Factory.Get(WheelShader);
        Wheel = wheel.AddComponent<ExampleWheelController>();
        Wheel.acceleration = 40f;
        Wheel.motionVectorRenderer = renderer;

        Mover = new GameObject("Mover").AddComponent<MoveMe>();
        Mover.speed = 2f;

        var camera = new GameObject("Camera");
        camera.AddComponent<Camera>();
        camera.transform.position = new Vector3(0f, 2f, -6f);
        Orbit = camera.AddComponent<CameraMouseRotate>();
        Orbit.target = Mover.transform;
        Orbit.RotationSpeed = 3f;

        var rotator = new GameObject("Rotator");
        rotator.transform.position = new Vector3(4f, 0f, 0f);
        Rotator = rotator.AddComponent<SimpleObjectRotateC>();
    }

    public static float MotionAmount()
    {
        return Wheel.motionVectorRenderer.material.GetFloat(s_MotionAmount);
    }

    // 8 simulated seconds: UpArrow, W and the mouse moved right for the first half, then DownArrow,
    // D and the mouse moved left. The mouse moves only for half a second; the camera keeps drifting.
    public static void Run()
    {
        Build();
        const int frames = 400, halfSecond = 25;
        for (int frame = 0; frame < frames; frame++)
        {
            bool first = frame < frames / 2;
            int intoPhase = frame % (frames / 2);
            Host.SetKey(KeyCode.UpArrow, first);
            Host.SetKey(KeyCode.W, first);
            Host.SetKey(KeyCode.DownArrow, !first);
            Host.SetKey(KeyCode.D, !first);
            Host.SetAxis("Mouse X", intoPhase < halfSecond ? (first ? 1f : -1f) : 0f);
            Host.Step(FrameTime);

            if ((frame + 1) % halfSecond == 0)
            {
                Console.WriteLine($"[{(frame + 1) * FrameTime,4:0.0}s] wheel angular velocity {Wheel.GetComponent<Rigidbody>().angularVelocity}"
                    + $" | _MotionAmount {MotionAmount(),5:0.00} | mover {Mover.transform.position}"
                    + $" | camera {Orbit.transform.position} | rotator {Rotator.transform.rotation.eulerAngles}");
            }
        }

        var material = Wheel.motionVectorRenderer.material;
        string name = material.name;
        Factory.Dispose();
        Console.WriteLine($"Factory disposed: material \"{name}\" destroyed: {material == null}");
    }
}
