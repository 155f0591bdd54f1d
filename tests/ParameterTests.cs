/*
 * Checks that camera settings survive a round trip through a parameter file on disk and through
 * the one set stored in camera 1, and that the sequencer keeps per-set exposures, paths and its
 * start set across a configuration file and then steps through its sets while capturing. Each test
 * instance gets its own temporary directory, which is removed after base.Dispose runs. Change and
 * AssertChanged work as a pair. Change writes three non-default settings, and AssertChanged
 * compares exposure, trigger delay and PWM against either those values or the defaults.
 */
#pragma warning disable CS0618 // DeviceParameter is marked obsolete in src/ but is the documented wait argument
using System;
using System.Collections.Generic;
using System.IO;
using uEye.Defines;
using uEye.Types;
using Xunit;

namespace uEye.Tests
{
    // Parameter sets and the sequencer through uEye.Camera against the stand-in
    // (stubs/feat_paramset.c, stubs/feat_sequencer.c). Camera 1 stores one parameter set and has
    // a sequencer with 8 sets and 2 paths per set; camera 2 has neither. Default exposure of
    // camera 1: 10 ms; default trigger delay 0.
    public class ParameterTests : CameraTest
    {
        // made before the base class opens the camera
        private readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "ueye-param-" + Guid.NewGuid().ToString("N"))).FullName;

        /// <summary>
        /// The base class is disposed before the directory is deleted. The recursive delete removes
        /// every file a test wrote, including ones left by a test that failed partway.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Moves three settings off their defaults: exposure from 10 to 20 ms, trigger delay from 0
        /// to 1234, and PWM from 1 Hz at 0.5 duty to 300 Hz at 0.75. A later load or reset then
        /// shows up in AssertChanged. Each Set is asserted, so a rejected value fails here instead
        /// of surfacing later as a puzzling mismatch.
        /// </summary>
        private void Change()
        {
            Assert.Equal(Status.Success, cam.Timing.Exposure.Set(20.0));
            Assert.Equal(Status.Success, cam.Trigger.Delay.Set(1234));
            Assert.Equal(Status.Success, cam.IO.Pwm.SetParams(300.0, 0.75));
        }

        /// <summary>
        /// Reads back the three settings as one tuple. When changed is true it expects Change's
        /// values, and when false it expects the defaults. The Get statuses are not checked, so a
        /// failed read shows up as a value mismatch that reports all four values at once.
        /// </summary>
        private void AssertChanged(bool changed)
        {
            cam.Timing.Exposure.Get(out double exposure);
            cam.Trigger.Delay.Get(out int delay);
            cam.IO.Pwm.GetParams(out double freq, out double duty);
            if (changed) Assert.Equal((20.0, 1234, 300.0, 0.75), (exposure, delay, freq, duty));
            else Assert.Equal((10.0, 0, 1.0, 0.5), (exposure, delay, freq, duty));
        }

        [Fact]
        public void SaveToFileAndLoadRestoresEverySetting()
        {
            // The space and the non-ASCII letter in the name test that Save and Load carry the
            // path through unaltered.
            string file = Path.Combine(dir, "camera set ä.ini");
            Change();
            Assert.Equal(Status.Success, cam.Parameter.Save(file));
            // Exactly one file must exist, under exactly this name, with no temporary or renamed
            // copy beside it.
            Assert.Equal(new[] { file }, Directory.GetFiles(dir));
            string text = File.ReadAllText(file);
            Assert.StartsWith("[Parameters]", text);
            // The file is key=value text under a [Parameters] header with newline line ends. The
            // exposure is written as 20, without a trailing .0.
            Assert.Contains("exposure=20\n", text);
            Assert.Contains("trigger_delay=1234\n", text);

            // Resetting between save and load proves that the restored values come from the file
            // and not from settings still live in the camera.
            Assert.Equal(Status.Success, cam.Parameter.ResetToDefault());
            AssertChanged(false);
            Assert.Equal(Status.Success, cam.Parameter.Load(file));
            AssertChanged(true);
        }

        [Fact]
        public void LoadingAMissingOrForeignFileFails()
        {
            // A path that does not exist gives a file open error. A file without the [Parameters]
            // header and an empty path are both rejected as invalid parameters instead.
            Assert.Equal(Status.FILE_READ_OPEN_ERROR, cam.Parameter.Load(Path.Combine(dir, "none.ini")));
            string other = Path.Combine(dir, "other.txt");
            File.WriteAllText(other, "exposure=20\n");
            Assert.Equal(Status.InvalidParameter, cam.Parameter.Load(other));
            Assert.Equal(Status.InvalidParameter, cam.Parameter.Load(""));
            // None of the failed loads may have changed the camera, so every value is still at its
            // default.
            AssertChanged(false);
        }

        [Fact]
        public void ParameterSetInTheCamera()
        {
            Assert.True(cam.Parameter.Supported);
            cam.Parameter.GetNumSupported(out uint n);
            Assert.Equal(1u, n);
            // Clearing first makes the stored set absent whatever state it was in, so Load must
            // report PARAMETER_SET_NOT_PRESENT.
            Assert.Equal(Status.Success, cam.Parameter.Clear());
            Assert.Equal(Status.PARAMETER_SET_NOT_PRESENT, cam.Parameter.Load());

            Change();
            Assert.Equal(Status.Success, cam.Parameter.Save());
            // Closing and reopening camera 1 shows that the saved set outlives the session while
            // the live settings return to their defaults, until Load applies the set again.
            cam.Exit();
            Assert.Equal(Status.Success, cam.Init(1));
            AssertChanged(false);
            Assert.Equal(Status.Success, cam.Parameter.Load());
            AssertChanged(true);
            // Clearing again removes the set saved above from camera 1.
            Assert.Equal(Status.Success, cam.Parameter.Clear());

            // Camera 2 reports no parameter-set support and refuses a save with NOT_SUPPORTED
            // instead of ignoring it.
            With(2, other =>
            {
                Assert.False(other.Parameter.Supported);
                Assert.Equal(Status.NOT_SUPPORTED, other.Parameter.Save());
            });
        }

        [Fact]
        public void SequencerSetsPathsAndConfigurationFile()
        {
            var seq = cam.Sequencer;
            seq.GetSupported(out bool supported);
            Assert.True(supported);
            seq.GetSupportedTriggerSources(out List<SequencerTriggerSource> sources);
            Assert.Equal(new[] { 0, 1, 2, 4 }, sources.ConvertAll(s => (int)s));   // Off, FrameEnd, FrameStart, ExposureEnd
            seq.Configuration.Sets.GetMaximumNumberOfSets(out uint sets);
            Assert.Equal(8u, sets);

            // Configuration mode must be on before sets can be selected, filled and saved.
            // SequencerRules shows SaveSelected failing with INVALID_MODE otherwise.
            Assert.Equal(Status.Success, seq.Configuration.SetEnable(true));
            Assert.Equal(Status.Success, seq.Configuration.Sets.SetSelected(2));
            // SaveSelected stores whatever exposure is live when it runs, so the exposure is set
            // after selecting set 2 and before saving.
            Assert.Equal(Status.Success, cam.Timing.Exposure.Set(15.0));
            Assert.Equal(Status.Success, seq.Configuration.Sets.SaveSelected());
            Assert.Equal(Status.Success, seq.Configuration.Features.SetEnable(Defines.SequencerFeature.Exposure, true));
            // Path index 1 is the second of the two paths each set has. Here it leads from set 2
            // to set 3 on frame end.
            Assert.Equal(Status.Success, seq.Configuration.Sets.SetPath(1, new SequencerPath(3, SequencerTriggerSource.FrameEnd, SequencerTriggerActivation.Off)));
            Assert.Equal(Status.Success, seq.Configuration.Sets.SetStart(2));

            string file = Path.Combine(dir, "seq.txt");
            Assert.Equal(Status.Success, seq.Configuration.SaveToFile(file));
            // Reset puts the start set back to 1, so reading 2 after LoadFromFile can only come
            // from the file.
            Assert.Equal(Status.Success, seq.Reset());
            seq.Configuration.Sets.GetStart(out int start);
            Assert.Equal(1, start);
            Assert.Equal(Status.Success, seq.Configuration.LoadFromFile(file));

            seq.Configuration.Sets.GetStart(out start);
            Assert.Equal(2, start);
            // GetValue reads from whichever set is selected, so set 2 is selected again to reach
            // the 15 ms stored there.
            Assert.Equal(Status.Success, seq.Configuration.Sets.SetSelected(2));
            Assert.Equal(Status.Success, seq.Configuration.Features.GetValue(Defines.SequencerFeature.Exposure, out double exposure));
            Assert.Equal(15.0, exposure);
            seq.Configuration.Features.GetEnable(Defines.SequencerFeature.Exposure, out bool enabled);
            Assert.True(enabled);
            // Both paths of the selected set come back, and only the one at index 1 was changed
            // above.
            Assert.Equal(Status.Success, seq.Configuration.Sets.GetPaths(out List<SequencerPath> paths));
            Assert.Equal(2, paths.Count);
            Assert.Equal((3u, SequencerTriggerSource.FrameEnd), (paths[1].NextSet, paths[1].TriggerSource));
        }

        [Fact]
        public void RunningSequencerTakesEachFrameFromItsSet()
        {
            var sets = cam.Sequencer.Configuration.Sets;
            Assert.Equal(Status.Success, cam.Sequencer.Configuration.SetEnable(true));
            // The two sets point at each other through path 0 on frame end. Set 1 (5 ms) goes to
            // set 2, and set 2 (20 ms) goes back to set 1, so the exposure alternates with every
            // frame.
            foreach (var (set, exposure, next) in new[] { (1, 5.0, 2u), (2, 20.0, 1u) })
            {
                Assert.Equal(Status.Success, sets.SetSelected(set));
                Assert.Equal(Status.Success, cam.Timing.Exposure.Set(exposure));
                Assert.Equal(Status.Success, sets.SaveSelected());
                Assert.Equal(Status.Success, sets.SetPath(0, new SequencerPath(next, SequencerTriggerSource.FrameEnd, SequencerTriggerActivation.Off)));
            }
            Assert.Equal(Status.Success, cam.Sequencer.Configuration.Features.SetEnable(Defines.SequencerFeature.Exposure, true));
            Assert.Equal(Status.Success, cam.Sequencer.Configuration.Features.GetValue(Defines.SequencerFeature.Exposure, out double saved));
            Assert.Equal(20.0, saved);   // the value kept in the selected set (2)
            // Configuration mode is switched off before running, since SequencerRules shows
            // SetEnable failing with INVALID_MODE while it is on.
            Assert.Equal(Status.Success, cam.Sequencer.Configuration.SetEnable(false));
            Assert.Equal(Status.Success, cam.Sequencer.SetEnable(true));
            Assert.Equal(Status.Success, cam.Memory.Allocate(out int id, true));
            // Starting from set 1, the start set after a reset, three frames cycle 5, 20, 5 ms.
            // The exposure read after each Freeze is the one of the set that took that frame.
            foreach (double expected in new[] { 5.0, 20.0, 5.0 })
            {
                Assert.Equal(Status.Success, cam.Acquisition.Freeze(DeviceParameter.Wait));
                cam.Timing.Exposure.Get(out double exposure);
                Assert.Equal(expected, exposure);
            }
        }

        [Fact]
        public void SequencerRules()
        {
            var seq = cam.Sequencer;
            Assert.Equal(Status.INVALID_MODE, seq.Configuration.Sets.SaveSelected());   // configuration mode is off
            Assert.Equal(Status.Success, seq.Configuration.SetEnable(true));
            Assert.Equal(Status.INVALID_MODE, seq.SetEnable(true));
            // Sets are numbered 1 to 8, so 9 is one past the maximum.
            Assert.Equal(Status.InvalidParameter, seq.Configuration.Sets.SetSelected(9));
            // The exposure feature is read as a double elsewhere, so an int out argument is
            // refused with INVALID_BUFFER_SIZE.
            Assert.Equal(Status.INVALID_BUFFER_SIZE, seq.Configuration.Features.GetValue(Defines.SequencerFeature.Exposure, out int wrongSize));
            Assert.Equal(Status.Success, seq.Configuration.Features.SetSelected(Defines.SequencerFeature.Gain));   // an INT64 each way
            seq.Configuration.Features.GetSelected(out Defines.SequencerFeature selected);
            Assert.Equal(Defines.SequencerFeature.Gain, selected);
            // A missing configuration file gives the same open error as a missing parameter file.
            Assert.Equal(Status.FILE_READ_OPEN_ERROR, seq.Configuration.LoadFromFile(Path.Combine(dir, "none.txt")));
            // Leaving configuration mode is what lets the sequencer itself be enabled, the reverse
            // of the INVALID_MODE check above.
            Assert.Equal(Status.Success, seq.Configuration.SetEnable(false));
            Assert.Equal(Status.Success, seq.SetEnable(true));
            seq.GetEnable(out bool on);
            Assert.True(on);

            With(2, other =>
            {
                // Camera 2 has no sequencer, and enabling it reports NOT_SUPPORTED.
                other.Sequencer.GetSupported(out bool supported);
                Assert.False(supported);
                Assert.Equal(Status.NOT_SUPPORTED, other.Sequencer.SetEnable(true));
            });
        }
    }
}
