/*
 * Runs two Hudson instances back to back inside a test process and checks what each endpoint kind
 * delivers when chosen host reports are dropped. Link feeds the host's outgoing reports into the
 * device's HandleReceiveEvent and the device's reports back into the host. It records the bytes
 * each side reads per endpoint and logs connected and error events, using locks because the
 * callbacks may run on other threads. Each test builds a Link with a predicate that picks the host
 * reports to drop, writes through WriteBytes, and polls the recorded bytes and events with
 * SpinWait for up to five seconds.
 */
namespace Quabetix.Dex.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using Quabetix.Dex.Hudson;
    using Xunit;

    public class HudsonTests
    {
        /// <summary>
        /// Endpoint numbers used on both sides; Received keys join a side name with one of them, so
        /// endpoint 9 on the host is "host9".
        /// </summary>
        private const byte PLAIN = 0;
        private const byte SLIP = 9;
        private const byte RELIABLE = 3;

        /// <summary>
        /// A host and a device Hudson back to back, each with a plain, a SLIP + CRC8 and a reliable
        /// CRC8 endpoint; lose tells which host reports never reach the device.
        /// </summary>
        private sealed class Link : IDisposable
        {
            public readonly Hudson Host = new Hudson();
            public readonly Hudson Device = new Hudson();
            /// <summary>
            /// Bytes handed to the application, keyed by side name plus endpoint number, e.g.
            /// "device3". The receive handlers fill it and Bytes reads it, both under the same
            /// lock.
            /// </summary>
            public readonly Dictionary<string, List<byte>> Received = new Dictionary<string, List<byte>>();
            /// <summary>
            /// Text of each connected or error event in arrival order, such as "host connected" or
            /// "host RECEIVED_SEQUENCE_ERROR", counted by Count.
            /// </summary>
            public readonly List<string> Events = new List<string>();

            public Link(Func<byte[], bool> lose)
            {
                Add(Host, "host");
                Add(Device, "device");
                Host.TxDataToDeviceCallback = report =>
                {
                    if (!lose(report))
                    {
                        Device.HandleReceiveEvent(report);
                    }
                    // Returns true even for a dropped report, so the host sees every send succeed
                    // and only the protocol itself can notice the loss.
                    return true;
                };
                Device.TxDataToDeviceCallback = report =>
                {
                    Host.HandleReceiveEvent(report);
                    return true;
                };
                // Blocks until the host has raised three connected events, as many as the
                // endpoints each side adds, and fails the test after five seconds.
                Host.Connect();
                Assert.True(SpinWait.SpinUntil(() => Count("host connected") == 3, 5000));
            }

            /// <summary>
            /// Creates the side's three receive buffers before registering endpoints and handlers,
            /// so the receive handler always finds its key.
            /// </summary>
            private void Add(Hudson hudson, string side)
            {
                foreach (byte endpoint in new[] { PLAIN, SLIP, RELIABLE })
                {
                    Received[side + endpoint] = new List<byte>();
                }
                hudson.AddEndpoint(PLAIN, false, false, false, 500, 10);
                hudson.AddEndpoint(SLIP, true, true, false, 500, 10);
                hudson.AddEndpoint(RELIABLE, false, true, true, 100, 10);
                hudson.RxDataToApplication += (endpoint, count) =>
                {
                    lock (Received)
                    {
                        // Reads exactly the count the event announces, so each buffer grows by
                        // every delivered chunk in arrival order.
                        Received[side + endpoint].AddRange(hudson.ReadBytes(endpoint, count));
                    }
                };
                hudson.ConnectedEvent += endpoint => Log(side + " connected");
                hudson.ErrorEvent += (endpoint, eError, message) => Log(side + " " + eError);
            }

            private void Log(string text)
            {
                lock (Events)
                {
                    Events.Add(text);
                }
            }

            public int Count(string text)
            {
                lock (Events)
                {
                    return Events.Count(e => e == text);
                }
            }

            public byte[] Bytes(string key)
            {
                lock (Received)
                {
                    return Received[key].ToArray();
                }
            }

            public void Dispose()
            {
                Host.Dispose();
                Device.Dispose();
            }
        }

        /// <summary>
        /// Picks reports whose first byte is not 0xC0, the SLIP END byte, and whose second byte,
        /// with bits 4 to 6 masked off by 0x8F, equals the endpoint. For example, 0x13 &amp; 0x8F =
        /// 0x03 matches RELIABLE.
        /// </summary>
        private static bool IsPayload(byte[] report, byte endpoint)
        {
            return report[0] != 0xC0 && (report[1] & 0x8F) == endpoint;
        }

        [Fact]
        public void ConnectedHudsonsCarryLongPayloadsBothWaysAndRecoverALostReliableDatagram()
        {
            int reliablePayloads = 0;
            // The short-circuit && means the count only rises for host reliable payload reports,
            // and only the second of those is dropped.
            using var link = new Link(report => IsPayload(report, RELIABLE) && ++reliablePayloads == 2);
            // Over three datagrams, and holding the SLIP END and ESC bytes
            byte[] data = Enumerable.Range(0, 200).Select(i => (byte)(0xB0 + i)).ToArray();
            // The device sends the reversed bytes, so the two directions carry different data on
            // each endpoint.
            byte[] back = data.Reverse().ToArray();

            foreach (byte endpoint in new[] { PLAIN, SLIP, RELIABLE })
            {
                link.Host.WriteBytes(endpoint, data);
                link.Device.WriteBytes(endpoint, back);
            }

            foreach (byte endpoint in new[] { PLAIN, SLIP, RELIABLE })
            {
                // The wait's result is not asserted; the equality checks below fail if bytes are
                // missing, extra or out of order.
                SpinWait.SpinUntil(() => link.Bytes("device" + endpoint).Length >= data.Length &&
                                         link.Bytes("host" + endpoint).Length >= back.Length, 5000);
                Assert.Equal(data, link.Bytes("device" + endpoint));
                Assert.Equal(back, link.Bytes("host" + endpoint));
            }
            // Every host reliable payload report runs through the predicate, resends included, so
            // a count above four needs more reports than the first sends of three datagrams.
            Assert.True(reliablePayloads > 4);
            // Only the three host connected events were logged, so recovering the lost reliable
            // datagram raised no error event and the device logged no connected event.
            Assert.Equal(3, link.Events.Count);
        }

        [Fact]
        public void ADatagramLostOnAPlainEndpointIsReportedAsASequenceErrorOnBothSides()
        {
            int plainPayloads = 0;
            // Drops only the first plain payload report from the host, so the device gets the
            // second write without the first.
            using var link = new Link(report => IsPayload(report, PLAIN) && ++plainPayloads == 1);

            link.Host.WriteBytes(PLAIN, new byte[] { 1 });
            link.Host.WriteBytes(PLAIN, new byte[] { 2 });

            // Both sides report the gap: the host logs RECEIVED_SEQUENCE_ERROR and the device logs
            // DETECTED_SEQUENCE_ERROR.
            Assert.True(SpinWait.SpinUntil(() => link.Count("host RECEIVED_SEQUENCE_ERROR") == 1, 5000));
            Assert.Equal(1, link.Count("device DETECTED_SEQUENCE_ERROR"));
            // The plain endpoint delivered nothing, so the datagram after the gap was not passed
            // to the application either.
            Assert.Empty(link.Bytes("device" + PLAIN));
        }
    }
}
