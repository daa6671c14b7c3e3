using System;
using System.Linq;
using System.Text;
using GalriVia.ClientIPC.PacketWrapper;
using GalriVia.IPC.PacketWrapper;
using Xunit;

namespace Tests
{
    public class PacketTests
    {
        /// <summary>
        /// Builds one framed message whose head carries the body's UTF-8 length.
        /// </summary>
        private static byte[] Frame(int option, string body)
        {
            byte[] content = Encoding.UTF8.GetBytes(body);
            return new PacketMessage(new PacketHead(option, content.Length), content).RawData;
        }

        [Fact]
        public void ParserReadsTwoMessagesSplitAcrossThreePushes()
        {
            // The first frame is 8 head bytes plus 7 body bytes, 15 in all. Pushing 5 bytes and
            // then 12 gives 17, so the first frame completes and 2 bytes of the second head wait
            // for the rest.
            byte[] stream = Frame(0, "{\"a\":1}").Concat(Frame(7, "second")).ToArray();
            PacketParser parser = new PacketParser();

            parser.PushData(stream.Take(5).ToArray(), 5);
            Assert.Null(parser.TryParseMessage());
            parser.PushData(stream.Skip(5).Take(12).ToArray(), 12);
            PacketMessage first = parser.TryParseMessage();
            Assert.Equal("{\"a\":1}", Encoding.UTF8.GetString(first.MsgContent));
            Assert.Null(parser.TryParseMessage());
            byte[] rest = stream.Skip(17).ToArray();
            parser.PushData(rest, rest.Length);
            Assert.Equal("second", Encoding.UTF8.GetString(parser.TryParseMessage().MsgContent));
            Assert.Null(parser.TryParseMessage());
        }

        [Fact]
        public void FramingWritesOptionThenBodyLengthAndParsesJoinedMessages()
        {
            // The frame is the option, then the length, four bytes each, then the body. The length
            // written is the body's 3 bytes, not the 999 passed to the head.
            byte[] raw = new PacketMessage(new PacketHead(3, 999), Encoding.UTF8.GetBytes("abc")).RawData;
            Assert.Equal(new byte[] { 3, 0, 0, 0, 3, 0, 0, 0, 97, 98, 99 }, raw);

            byte[] joined = Frame(1, "x").Concat(Frame(2, "yz")).ToArray();
            PacketParser parser = new PacketParser();
            parser.PushData(joined, joined.Length);
            Assert.Equal("x", Encoding.UTF8.GetString(parser.TryParseMessage().MsgContent));
            Assert.Equal("yz", Encoding.UTF8.GetString(parser.TryParseMessage().MsgContent));
            Assert.Null(parser.TryParseMessage());

            // GetPacket prefixes only the four-byte length, with no option. ToHexString leaves a
            // trailing space.
            Assert.Equal(new byte[] { 3, 0, 0, 0, 7, 8, 9 }, new byte[] { 7, 8, 9 }.GetPacket());
            Assert.Equal("0x07 0x08 0x09 ", new byte[] { 7, 8, 9 }.ToHexString());
        }

        [Fact]
        public void BufferDoublesWhenItGrowsAndRemoveShiftsOrEmpties()
        {
            PacketBuffer buffer = new PacketBuffer();
            buffer.WriteBytes(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 }, 0, 10);
            buffer.WriteBytes(new byte[] { 11, 12 }, 0, 2);
            // After twelve bytes in two writes, the capacity has doubled to 20.
            Assert.Equal(20, buffer.Capacity);
            Assert.Equal(12, buffer.Length);

            // Remove shifts the remaining bytes to the front and keeps the capacity. Removing more
            // than Length empties the buffer.
            buffer.Remove(3);
            Assert.Equal(new byte[] { 4, 5, 6, 7, 8, 9, 10, 11, 12 }, buffer.UnCompelete);
            Assert.Equal(20, buffer.Capacity);

            buffer.Remove(100);
            Assert.Equal(0, buffer.Length);
        }
    }
}
