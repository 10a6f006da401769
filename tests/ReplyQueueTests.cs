/*
 * Eight threads each hand 1000 LOGIN replies to HttpEventHandle together. The test then pumps
 * frames until all 8000 reach the LoginResponse handler. It checks that no call threw, that none
 * was lost and that each thread's replies kept their order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

// Every job: the server's replies reach the screens through HttpEventHandle, handed over on the
// request threads and dispatched on the frame thread.
[Collection("Engine in the test process")]
public class ReplyQueueTests
{
    [Fact]
    public void RepliesHandedOverTogetherAreAllDispatched()
    {
        const int threads = 8, each = 1000;
        HttpEventHandle handle = HttpEventHandle.getInstance();
        var got = new List<string>();
        handle.LoginResponse += r => got.Add(r.mesgContent);
        var failures = new List<Exception>();
        // Set releases every sender at once, so their addResponse calls overlap as much as
        // possible.
        var go = new ManualResetEvent(false);
        var senders = Enumerable.Range(0, threads).Select(t => new Thread(() =>
        {
            go.WaitOne();
            try { for (int i = 0; i < each; i++) handle.addResponse(t + ":" + i, Api.LOGIN); }
            catch (Exception e) { lock (failures) failures.Add(e); }
        })).ToList();
        senders.ForEach(s => s.Start());
        go.Set();
        senders.ForEach(s => s.Join());

        Time.timeScale = 100;
        for (int frame = 0; frame < 1000 && got.Count < threads * each; frame++) EngineLoop.RunFor(0.01f);
        Assert.Empty(failures);
        Assert.Equal(threads * each, got.Count);
        // Order is checked within each sender only; replies of different threads may interleave.
        for (int t = 0; t < threads; t++)
            Assert.Equal(Enumerable.Range(0, each).Select(i => t + ":" + i), got.Where(m => m.StartsWith(t + ":")));
    }
}
