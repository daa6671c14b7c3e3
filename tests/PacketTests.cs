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
        private static byte[] Frame(int option, string body)
        {
            byte[] content = Encoding.UTF8.GetBytes(body);
            return new PacketMessage(new PacketHead(option, content.Length), content).RawData;
        }

        [Fact]
        public void ParserReadsTwoMessagesSplitAcrossThreePushes()
        {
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
    }
}
