/*
 * Runs one capture against the first listed camera and writes the frame to the path given as the
 * first argument, or to frame.bmp. Each setting is written and then read back, so every printed
 * line shows both the status of the write and the value the camera took; neither is checked. The
 * ColorMode read back after the pixel format write is reused for reading pixels. The memory ID
 * from GetActive ties Inquire, GetImageInfo, GetValues and Save to one buffer. The program returns
 * 1 only when no camera is listed or opening fails; later statuses are just printed, and it then
 * returns 0.
 */
using System;
using System.Drawing;
using System.Threading;
using uEye.Defines;

// The library's start: list the cameras, open the first, set the pixel format, AOI, exposure and
// gain and read them back, allocate memory, take one frame, read some pixels, save it as a BMP
// file and close. Each step prints its status and values.
static class Program
{
    static int Main(string[] args)
    {
        string file = args.Length > 0 ? args[0] : "frame.bmp";

        Status s = uEye.Info.Camera.GetCameraList(out uEye.Types.CameraInformation[] list);
        Console.WriteLine($"list: {s}, {list.Length} camera(s)");
        foreach (var c in list)
            Console.WriteLine($"  camera ID {c.CameraID}, device ID {c.DeviceID}, model {c.Model}, serial {c.SerialNumber}, in use {c.InUse}");
        // With an empty list the program stops here, before any camera object is created.
        if (list.Length == 0)
            return 1;

        var cam = new uEye.Camera();
        // The camera is opened by the CameraID of the first list entry, not by its device ID.
        s = cam.Init(list[0].CameraID);
        Console.WriteLine($"open camera {list[0].CameraID}: {s}");
        if (s != Status.Success)
            return 1;

        s = cam.PixelFormat.Set(ColorMode.Mono8);
        // The mode read back here, not the requested Mono8, is what the pixel reads further down
        // pass to GetValues.
        cam.PixelFormat.Get(out ColorMode mode);
        Console.WriteLine($"pixel format: {s}, read back {mode}");

        s = cam.Size.AOI.Set(0, 0, 640, 480);
        cam.Size.AOI.Get(out Rectangle aoi);
        Console.WriteLine($"AOI: {s}, read back {aoi}");

        s = cam.Timing.Exposure.Set(20.0);
        cam.Timing.Exposure.Get(out double exposure);
        cam.Timing.Exposure.GetRange(out double min, out double max, out double inc);
        Console.WriteLine($"exposure: {s}, read back {exposure} ms (range {min}..{max} ms, step {inc})");

        s = cam.Gain.Hardware.Scaled.SetMaster(50);
        cam.Gain.Hardware.Scaled.GetMaster(out int gain);
        Console.WriteLine($"master gain: {s}, read back {gain}");

        // This overload returns only a status. The buffer used from here on is whichever one
        // GetActive reports next.
        s = cam.Memory.Allocate();
        cam.Memory.GetActive(out int memId);
        cam.Memory.Inquire(memId, out int w, out int h, out int bpp, out int pitch);
        Console.WriteLine($"memory: {s}, ID {memId}, {w} x {h}, {bpp} bits, pitch {pitch}");

        var frameSeen = new ManualResetEventSlim();
        // The handler is attached before Freeze so that the event for this frame can still set the
        // flag.
        cam.EventFrame += (sender, e) => frameSeen.Set();

        s = cam.Acquisition.Freeze(DeviceParameter.Wait);
        // Freeze is called with Wait. The frame event is then given up to 2000 ms, and a timeout
        // is printed rather than treated as a failure.
        Console.WriteLine($"freeze: {s}, frame event {(frameSeen.Wait(2000) ? "received" : "not received")}");

        cam.Information.GetImageInfo(memId, out uEye.Types.ImageInfo info);
        Console.WriteLine($"frame number {info.FrameNumber}, {info.ImageSize.Width} x {info.ImageSize.Height}");
        // Reads pixels 1 to 4 of row 1; GetValues counts positions from 1, as AssertChroma in the
        // tests also assumes.
        for (int x = 1; x <= 4; x++)
        {
            cam.Image.GetValues(memId, mode, x, 1, out int v);
            Console.WriteLine($"  pixel ({x},1) = {v}");
        }

        s = cam.Image.Save(file, memId);
        Console.WriteLine($"save {file}: {s}");

        s = cam.Exit();
        Console.WriteLine($"close: {s}");
        return 0;
    }
}
