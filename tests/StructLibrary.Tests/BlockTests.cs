/*
 * xUnit tests of the StructLibrary parameter blocks. They check that a text line reads back into a
 * block, that a bad line leaves a block unchanged, and that each block's device byte frame has the
 * expected layout. They also check that several blocks read in turn from one shared byte list,
 * that the static Reveb flag reverses byte order on writing and on reading, and that JSON holds
 * only the JsonProperty members. Blocks() supplies the filled and fresh pairs used by both text
 * tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using StructLibrary;
using Xunit;

namespace StructLibrary.Tests
{
    public class TextLineTests
    {
        /// <summary>
        /// Each pair holds a block with non-default values and a fresh block of the same kind,
        /// which the text tests compare and overwrite.
        /// </summary>
        static IEnumerable<(IData filled, IData fresh)> Blocks()
        {
            var delay = new CDelay();
            delay.Ms.Value = 12.5f;
            delay.En.Enabled = true;
            var eq = new CEq(1000, EInOut.In, 0, 0);
            eq.Gain.Value = -4.5f;
            eq.Q.Value = 2.5f;
            eq.Type.Value = 2;
            eq.En.Enabled = false;
            var pink = new CPink(EInOut.In, 0, 0, -60, -12);
            pink.Mute.Enabled = true;
            var gain = new CGain(EInOut.Out, 1, 12, -60, -6.5f);
            gain.Pol_.Enabled = true;
            var hlpf = new CHlpf(120, EInOut.In, 0, 1);
            hlpf.Type.Value = 7;
            var limiter = new CLimiter();
            limiter.Threshole.Value = -10;
            limiter.Attack.Value = 20;
            limiter.Release.Value = 300;
            limiter.Ratio.Value = 4;
            limiter.En.Enabled = true;
            var xover = new CXover(EInOut.Out, 0);
            xover.Lpf.Fc.Value = 12000;
            xover.Hpf.Fc.Value = 80;
            yield return (delay, new CDelay());
            yield return (eq, new CEq());
            // The fresh CPink and CGain keep the first four constructor arguments but get 0 as the
            // last one, so their lines differ from the filled ones. The other fresh blocks come
            // from their default constructors.
            yield return (pink, new CPink(EInOut.In, 0, 0, -60, 0));
            yield return (gain, new CGain(EInOut.Out, 1, 12, -60, 0));
            yield return (hlpf, new CHlpf());
            yield return (limiter, new CLimiter());
            yield return (xover, new CXover(EInOut.Out, 0));
        }

        [Fact]
        public void EveryBlockReadsItsOwnLineBack()
        {
            foreach (var (filled, fresh) in Blocks())
            {
                // Without this check the round trip would pass even if FromString did nothing, as
                // long as the two blocks already matched.
                Assert.NotEqual(filled.ToString(), fresh.ToString());
                fresh.FromString(filled.ToString());
                Assert.Equal(filled.ToString(), fresh.ToString());
            }
        }

        [Fact]
        public void ABadLineChangesNothing()
        {
            foreach (var (_, fresh) in Blocks())
            {
                string before = fresh.ToString();
                // The line is split on both ',' and ';' because a crossover line separates its two
                // filters with ';' (see the XoverLineIsLowPassThenHighPass test).
                string[] fields = before.Split(',', ';');
                // One field too many, one too few, and each field in turn made unreadable.
                fresh.FromString(before + ",1");
                // Dropping the first field gives a line that is one field too short.
                fresh.FromString(string.Join(",", fields.Skip(1)));
                for (int i = 0; i < fields.Length; i++)
                {
                    var bad = (string[])fields.Clone();
                    // "x" parses neither as a number nor as True/False.
                    bad[i] = "x";
                    fresh.FromString(string.Join(",", bad));
                }
                // After every bad line the text must be unchanged, so FromString has to reject the
                // whole line rather than apply the fields it could read.
                Assert.Equal(before, fresh.ToString());
            }
        }

        [Fact]
        public void XoverLineIsLowPassThenHighPass()
        {
            var xover = new CXover(EInOut.In, 0);
            // The low-pass filter's fields come first, then ';', then the high-pass filter's
            // fields. The last field of each filter is True or False.
            xover.FromString("7,15000,True;2,100,False");
            Assert.Equal(15000, xover.Lpf.Fc.Value);
            Assert.Equal(100, xover.Hpf.Fc.Value);
            Assert.False(xover.Hpf.En.Enabled);
            // ListCHlpf holds the Lpf object itself, not a copy, at index 0.
            Assert.Same(xover.Lpf, xover.ListCHlpf[0]);
        }
    }

    public class DeviceByteTests
    {
        /// <summary>
        /// BitConverter gives the host's byte order. The expected frames below use that order,
        /// which is the one used when Reveb is off.
        /// </summary>
        static byte[] F(float v) => BitConverter.GetBytes(v);

        [Fact]
        public void FramesHaveTheDocumentedLayout()
        {
            var eq = new CEq(1000, EInOut.In, 0, 0);
            eq.Gain.Value = 6;
            eq.Type.Value = 3;
            // 0xE8,0x03 is the frequency 1000 as two little-endian bytes. The 3 after it is the
            // Type that was set, and the gain 6 is the second float.
            Assert.Equal(F(4.32f).Concat(F(6f)).Concat(new byte[] { 0xE8, 0x03, 3, 1 }), eq.Bytes);

            var delay = new CDelay();
            delay.Ms.Value = 2.5f;
            delay.En.Enabled = true;
            // The enable flag takes four bytes: 1,0,0,0 is a 32-bit 1 in little-endian order.
            Assert.Equal(F(2.5f).Concat(new byte[] { 1, 0, 0, 0 }), delay.Bytes);

            var limiter = new CLimiter();
            limiter.Ratio.Value = 4;
            limiter.En.Enabled = true;
            // Four floats followed by the four-byte enable flag. Only the 4 comes from the test;
            // the 0, 100 and 10 are defaults.
            Assert.Equal(F(0).Concat(F(4)).Concat(F(100)).Concat(F(10)).Concat(new byte[] { 1, 0, 0, 0 }), limiter.Bytes);

            var gain = new CGain(EInOut.In, 0, 12, -60, -3);
            gain.Pol_.Enabled = true;
            // The gain float -3 comes from the constructor's last argument, and 1,0,0,0 is the
            // polarity flag that was set.
            Assert.Equal(F(-3).Concat(new byte[] { 1, 0, 0, 0 }), gain.Bytes);

            var xover = new CXover(EInOut.In, 0);
            xover.Lpf.Fc.Value = 12000;
            xover.Hpf.Fc.Value = 80;
            // Four bytes per filter, low-pass first: 0xE0,0x2E is 12000 as two little-endian bytes
            // and 80,0 is 80. The 2 and the 1 after each frequency are not set by the test.
            Assert.Equal(new byte[] { 0xE0, 0x2E, 2, 1, 80, 0, 2, 1 }, xover.Bytes);
        }

        [Fact]
        public void SeveralBlocksReadInTurnFromOneList()
        {
            var eq = new CEq(440, EInOut.In, 0, 0);
            eq.Gain.Value = -7.5f;
            var delay = new CDelay();
            delay.Ms.Value = 33f;
            var pink = new CPink(EInOut.In, 0, 0, -60, -20);
            var gain = new CGain(EInOut.In, 0, 12, -60, 3);
            gain.Mute.Enabled = true;
            var limiter = new CLimiter();
            limiter.Threshole.Value = -20;
            var xover = new CXover(EInOut.In, 0);
            xover.Hpf.Fc.Value = 150;

            var list = new List<byte>();
            foreach (CBase block in new CBase[] { eq, delay, pink, gain, limiter, xover })
                list.AddRange(block.Bytes);

            // Each Bytes setter reads its own frame from the front of the list and removes it. The
            // reads must therefore come in the same order as the writes, and all six blocks share
            // the one list.
            var eq2 = new CEq { Bytes = list };
            var delay2 = new CDelay { Bytes = list };
            var pink2 = new CPink(EInOut.In, 0, 0, -60, 0) { Bytes = list };
            var gain2 = new CGain(EInOut.In, 0, 12, -60, 0) { Bytes = list };
            var limiter2 = new CLimiter { Bytes = list };
            var xover2 = new CXover(EInOut.In, 0) { Bytes = list };

            // An empty list shows that each block took exactly the length of its own frame.
            Assert.Empty(list);
            Assert.Equal(eq.ToString(), eq2.ToString());
            Assert.Equal(delay.ToString(), delay2.ToString());
            Assert.Equal(pink.ToString(), pink2.ToString());
            Assert.Equal(gain.ToString(), gain2.ToString());
            Assert.Equal(limiter.ToString(), limiter2.ToString());
            Assert.Equal(xover.ToString(), xover2.ToString());
        }

        [Fact]
        public void RevebReversesEveryMultiByteFieldOnBothPaths()
        {
            var eq = new CEq(1000, EInOut.In, 0, 0);
            eq.Gain.Value = 6;
            try
            {
                // Reveb is static, so while it is true every block's Bytes are reversed. The
                // finally block restores it so that later tests see the normal order.
                CBase.Reveb = true;
                var bytes = eq.Bytes;
                // Each multi-byte field is reversed on its own: both floats, and 1000 becomes
                // 0x03,0xE8. One-byte fields stay as they are, and Type is 0 here because it was
                // left at its default.
                Assert.Equal(F(4.32f).Reverse().Concat(F(6f).Reverse()).Concat(new byte[] { 0x03, 0xE8, 0, 1 }), bytes);
                // Reading with Reveb still on reverses the fields back.
                var back = new CEq { Bytes = bytes };
                Assert.Equal(eq.ToString(), back.ToString());
            }
            finally
            {
                CBase.Reveb = false;
            }
        }
    }

    public class JsonTests
    {
        [Fact]
        public void OnlyJsonPropertyMembersRoundTrip()
        {
            // The direction Out and the index 3 are not written to the JSON, so the copy read back
            // has the default InOut, which is In.
            var limiter = new CLimiter(EInOut.Out, 3);
            limiter.Threshole.Value = -12;
            limiter.Ratio.Value = 8;
            limiter.En.Enabled = true;

            string json = JsonConvert.SerializeObject(limiter);
            var names = JObject.Parse(json).Properties().Select(p => p.Name);
            // Only these five members appear, in this order, and Index and InOut are absent.
            Assert.Equal(new[] { "Threshole", "Attack", "Release", "Ratio", "En" }, names);
            // Each member is written as an object with a Value property.
            Assert.Equal(-12, (float)JObject.Parse(json)["Threshole"]["Value"]);

            var back = JsonConvert.DeserializeObject<CLimiter>(json);
            Assert.Equal(limiter.ToString(), back.ToString());
            Assert.Equal(EInOut.In, back.InOut);
        }
    }
}
