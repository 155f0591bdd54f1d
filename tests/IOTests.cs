/*
 * Exercises camera 1's pins, LED, flash, PWM, I2C bus and both memory areas through the cam object
 * that the test base provides, one feature group per test. Each test sets a value and reads it
 * back through the matching getter, checking both the returned Status and the stored value, so a
 * setter that reports success but drops the value still fails. Out-of-range input is expected to
 * come back as InvalidParameter or a specific error status, not clamped. The persistent-memory
 * test closes and reopens camera 1 between writing and reading, so the data has to outlive the
 * session.
 */
#pragma warning disable CS0618 // the GPIO state calls and EEPROM are marked obsolete in src/ but are public jobs
using System;
using System.Linq;
using uEye.Defines;
using uEye.Defines.IO;
using uEye.Types;
using Xunit;

namespace uEye.Tests
{
    // Digital I/O, I2C, persistent memory and EEPROM through uEye.Camera against the stand-in
    // (stubs/feat_io.c, stubs/feat_memories.c). Camera 1: GPIO 1 and 2 (input, output, flash,
    // PWM, trigger), flash delay 0..2000 µs, duration 0..20000 µs, PWM 1..10000 Hz step 0.1,
    // extended user memory 4096 bytes; every camera has the 64-byte user EEPROM. Camera 2 has no
    // extended user memory.
    public class IOTests : CameraTest
    {
        [Fact]
        public void GpioConfigurationAndLevels()
        {
            // SetConfiguration takes the level together with the function, so one call makes pin 2
            // an output and drives it high; the getter then returns all three parts.
            Assert.Equal(Status.Success, cam.IO.Gpio.SetConfiguration(GPIO.Two, GPIOConfiguration.Output, State.High));
            cam.IO.Gpio.GetConfiguration(GPIO.Two, out GPIOConfiguration caps, out GPIOConfiguration config, out State state);
            // The first out value is the capability mask, not the active setting: pin 2 offers
            // five functions OR'd into one flag set, while config holds only the Output chosen
            // above.
            Assert.Equal(GPIOConfiguration.Input | GPIOConfiguration.Output | GPIOConfiguration.Flash | GPIOConfiguration.PWM | GPIOConfiguration.Trigger, caps);
            Assert.Equal((GPIOConfiguration.Output, State.High), (config, state));

            // the legacy calls see the same pins: direction mask = output pins, levels only on outputs
            cam.IO.Gpio.GetDirection(GPIO.Two, out Direction dir);
            Assert.Equal(Direction.Out, dir);
            // Both pins go in one mask, but pin 1 is still an input at this point, so only pin 2
            // takes the level.
            Assert.Equal(Status.Success, cam.IO.Gpio.SetState(GPIO.One | GPIO.Two, State.High));
            cam.IO.Gpio.GetState(GPIO.One, out State one);
            Assert.Equal(State.Low, one);               // an input keeps reading low
            // Pin 1 must be switched to output before a level sticks; setting the state first
            // would leave it reading low as shown just above.
            Assert.Equal(Status.Success, cam.IO.Gpio.SetDirection(GPIO.One, Direction.Out));
            Assert.Equal(Status.Success, cam.IO.Gpio.SetState(GPIO.One, State.High));
            // A two-pin mask reads High here only because both pins are now outputs driven high.
            cam.IO.Gpio.GetState(GPIO.One | GPIO.Two, out State both);
            Assert.Equal(State.High, both);
        }

        [Fact]
        public void PinTheCameraDoesNotHaveIsRejected()
        {
            // GPIO.Three is outside camera 1's pins 1 and 2, so it reports unsupported and each
            // setter on it is refused.
            cam.IO.Gpio.GetSupported(GPIO.Three, out bool supported, out bool input, out bool output);
            Assert.False(supported);
            Assert.Equal(Status.InvalidParameter, cam.IO.Gpio.SetConfiguration(GPIO.Three, GPIOConfiguration.Output));
            // A pin the camera does have is still refused when asked for a function it does not
            // list, here ComportRX.
            Assert.Equal(Status.InvalidParameter, cam.IO.Gpio.SetConfiguration(GPIO.One, GPIOConfiguration.ComportRX));
            Assert.Equal(Status.InvalidParameter, cam.IO.Gpio.SetState(GPIO.Three, State.High));
        }

        [Fact]
        public void LedSetAndToggle()
        {
            Assert.Equal(Status.Success, cam.IO.Led.Set(LedState.Two));
            cam.IO.Led.Get(out LedState led);
            Assert.Equal(LedState.Two, led);
            // Toggling from LedState.Two is expected to land on LedState.One.
            Assert.Equal(Status.Success, cam.IO.Led.Toggle());
            cam.IO.Led.Get(out led);
            Assert.Equal(LedState.One, led);
        }

        [Fact]
        public void FlashModeAndTiming()
        {
            Assert.Equal(Status.Success, cam.IO.Flash.SetMode(FlashMode.TriggerHighActive));
            cam.IO.Flash.GetMode(out FlashMode mode);
            Assert.Equal(FlashMode.TriggerHighActive, mode);
            // The range carries minimum, maximum and increment; with 20000 as the top, 20001 is
            // one step past it and must be refused without changing the stored 5000.
            cam.IO.Flash.GetDurationRange(out Range<uint> duration);
            Assert.Equal((0u, 20000u, 1u), (duration.Minimum, duration.Maximum, duration.Increment));
            Assert.Equal(Status.Success, cam.IO.Flash.SetParams(100, 5000u));
            Assert.Equal(Status.InvalidParameter, cam.IO.Flash.SetParams(100, 20001u));
            cam.IO.Flash.GetParams(out int delay, out uint length);
            Assert.Equal((100, 5000u), (delay, length));

            // the global timing follows the exposure (12.5 ms -> 12500 µs) and can be applied
            Assert.Equal(Status.Success, cam.Timing.Exposure.Set(12.5));
            // The global pair is derived from the current exposure and is not in effect until
            // ApplyGlobalParams copies it into the active params that are read back just after.
            cam.IO.Flash.GetGlobalParams(out int globalDelay, out uint globalLength);
            Assert.Equal((0, 12500u), (globalDelay, globalLength));
            Assert.Equal(Status.Success, cam.IO.Flash.ApplyGlobalParams());
            cam.IO.Flash.GetParams(out delay, out length);
            Assert.Equal((0, 12500u), (delay, length));

            Assert.Equal(Status.Success, cam.IO.Flash.SetAutoFreerunEnable(true));
            cam.IO.Flash.GetAutoFreerunEnable(out bool freerun);
            Assert.True(freerun);
        }

        [Fact]
        public void FlashAutoFreerunDefaultReachesTheCaller()
        {
            // Enabling auto freerun changes only the active setting; the default query still
            // reports false, so the two values are kept apart.
            Assert.Equal(Status.Success, cam.IO.Flash.SetAutoFreerunEnable(true));
            Assert.Equal(Status.Success, cam.IO.Flash.GetAutoFreerunDefault(out bool freerun));
            Assert.False(freerun);
        }

        [Fact]
        public void PwmModeAndParameters()
        {
            // The supported pins come back as one GPIO mask.
            cam.IO.Pwm.GetSupported(out GPIO pins);
            Assert.Equal(GPIO.One | GPIO.Two, pins);
            Assert.Equal(Status.Success, cam.IO.Pwm.SetMode(PwmMode.Gpio2));
            cam.IO.Pwm.GetMode(out PwmMode mode);
            Assert.Equal(PwmMode.Gpio2, mode);
            cam.IO.Pwm.GetFrequencyRange(out Range<double> freq);
            // 250.5 Hz lies on the 0.1 Hz grid inside 1..10000; a duty of 1.5 is refused while
            // 0.25 is accepted, and the failed call leaves the stored pair untouched.
            Assert.Equal((1.0, 10000.0, 0.1), (freq.Minimum, freq.Maximum, freq.Increment));
            Assert.Equal(Status.Success, cam.IO.Pwm.SetParams(250.5, 0.25));
            Assert.Equal(Status.InvalidParameter, cam.IO.Pwm.SetParams(250.5, 1.5));
            cam.IO.Pwm.GetParams(out double f, out double duty);
            Assert.Equal((250.5, 0.25), (f, duty));
        }

        [Fact]
        public void I2CRegistersKeepWhatWasWritten()
        {
            // Two device addresses are written at the same register 0x10 with different data, so
            // the reads below show each address keeps its own bytes.
            Assert.Equal(Status.Success, cam.I2C.Write(0x50, 0x10, new byte[] { 1, 2, 3 }));
            Assert.Equal(Status.Success, cam.I2C.Write(0x51, 0x10, new byte[] { 9 }));
            var data = new byte[3];
            Assert.Equal(Status.Success, cam.I2C.Read(0x50, 0x10, ref data));
            Assert.Equal(new byte[] { 1, 2, 3 }, data);
            // The 3-byte buffer is reused, so only its first byte, the single byte written to
            // 0x51, is checked.
            Assert.Equal(Status.Success, cam.I2C.Read(0x51, 0x10, ref data));
            Assert.Equal(9, data[0]);
            // Device address 0x80 is expected to get its own error status rather than
            // InvalidParameter.
            Assert.Equal(Status.INVALID_I2C_DEVICE_ADDRESS, cam.I2C.Write(0x80, 0, new byte[] { 1 }));
            // Reading 3 bytes from register 0xFE is expected to be refused.
            Assert.Equal(Status.InvalidParameter, cam.I2C.Read(0x50, 0xFE, ref data));
        }

        [Fact]
        public void PersistentMemoryKeepsDataAcrossOpenAndReadsFromAnOffset()
        {
            // 32 bytes valued 100..131, so a match cannot come from zeroed memory.
            var written = Enumerable.Range(0, 32).Select(i => (byte)(i + 100)).ToArray();
            Assert.Equal(Status.Success, cam.PersistentMemory.Extended.GetSize(out uint size));
            Assert.Equal(4096u, size);
            // Offset 4064 plus 32 bytes ends exactly at 4096, the size just read; from 4080 the
            // write would end at 4112 and is refused.
            Assert.Equal(Status.Success, cam.PersistentMemory.Extended.Write(written, 4064));
            Assert.Equal(Status.InvalidParameter, cam.PersistentMemory.Extended.Write(written, 4080));
            // Exit followed by Init(1) reopens camera 1, so the read below comes from a new
            // session.
            cam.Exit();
            Assert.Equal(Status.Success, cam.Init(1));

            // Read asks for the bytes from the offset to the end
            Assert.Equal(Status.Success, cam.PersistentMemory.Extended.Read(out byte[] data, 4064));
            // From offset 4064 to the end at 4096 is 32 bytes, the same count written, so the
            // whole array compares equal.
            Assert.Equal(written, data);
            // At offset 4096 nothing is left to read, and the call is refused.
            Assert.Equal(Status.InvalidParameter, cam.PersistentMemory.Extended.Read(out data, 4096));
        }

        [Fact]
        public void LegacyPersistentMemoryIsTheUserEeprom()
        {
            // The EEPROM class works on the same camera, so a string written through it must show
            // up in PersistentMemory's bytes and the other way round.
            var eeprom = new EEPROM(cam);
            Assert.Equal(Status.Success, eeprom.Write(10, "hello"));
            Assert.Equal(Status.Success, eeprom.Read(10, out string text));
            Assert.Equal("hello", text);
            // Without Extended, PersistentMemory addresses the 64-byte user EEPROM rather than the
            // 4096-byte area.
            Assert.Equal(Status.Success, cam.PersistentMemory.GetSize(out uint size));
            Assert.Equal(64u, size);
            // Read from offset 10 returns bytes up to the end, so only the first five are turned
            // into characters, one char per byte.
            Assert.Equal(Status.Success, cam.PersistentMemory.Read(out byte[] data, 10));
            Assert.Equal("hello", new string(data.Take(5).Select(b => (char)b).ToArray()));
            Assert.Equal(Status.Success, cam.PersistentMemory.Write(new byte[] { 7, 8, 9 }, 20));
            // Bytes written through PersistentMemory at offset 20 are read back through the EEPROM
            // class with an explicit length of 3.
            Assert.Equal(Status.Success, eeprom.Read(20, out data, 3));
            Assert.Equal(new byte[] { 7, 8, 9 }, data);
            // 60 + 8 = 68 runs past the 64-byte end and gives a length-specific status; address 64
            // is one past the last valid address 63.
            Assert.Equal(Status.INVALID_EEPROM_WRITE_LENGTH, eeprom.Write(60, new byte[8]));
            Assert.Equal(Status.INVALID_EEPROM_READ_ADDRESS, eeprom.Read(64, out data, 1));

            // Camera 2 is used only inside With, to show Extended answers NOT_SUPPORTED there.
            With(2, other => Assert.Equal(Status.NOT_SUPPORTED, other.PersistentMemory.Extended.GetSize(out size)));
        }
    }
}
