/*
 * Bit flags for GPIO roles, one bit each; Twi shares I2c's value 0x0100.
 */
using System;

namespace uEye.Defines.IO
{
  [Flags]
  public enum GPIOConfiguration
  {
    Input = 0x01,
    Output = 0x02,
    Flash = 0x04,
    PWM = 0x08,
    ComportRX = 0x10,
    ComportTX = 0x20,
    MultiIntegrationMode = 0x40,
    Trigger = 0x80,
    I2c = 0x0100,
    Twi = I2c
  }
}
