/*
 * Tests KRRClass against a Receiver process on Receiver.Port. Each device test starts a Receiver
 * with state text, opens the port through Open, and closes it in finally. Results are
 * SynchronizeErrer values. Run drives the background reader by counting its progress reports and
 * waiting for completion, and Signal("STOP") makes the receiver stop answering.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.IO.Ports;
using System.Threading;
using KRR5Class;
using Xunit;
using Sync = KRR5Class.KRRClass.SynchronizeErrer;

namespace Tests
{
	public class KrrClassTests
	{
		/// <summary>
		/// Callers close krrPort in their own finally blocks.
		/// </summary>
		static KRRClass Open(int rate = 115200)
		{
			KRRClass krr = new KRRClass(new SerialPort(Receiver.Port));
			krr.initKrrPort(rate);
			krr.krrPort.Open();
			return krr;
		}

		[Fact]
		public void ReadsAndWritesTheRateAndDecodesData()
		{
			using (Receiver receiver = new Receiver("buttons=0x1005\npa1=64\npa2=1\npa3=127\npa4=128\n"))
			{
				KRRClass krr = Open();
				try
				{
					// The receiver answers only at its set rate: reading at 1250000 gives
					// ReceiveFalse until setParameter, sent at 115200, changes it, after which
					// reading at 1250000 succeeds.
					Assert.Equal(Sync.TRUE, krr.ReadParameter(115200));
					krr.initKrrPort(1250000);
					Assert.Equal(Sync.ReceiveFalse, krr.ReadParameter(1250000));
					krr.initKrrPort(115200);
					Assert.Equal(Sync.TRUE, krr.setParameter(1250000));
					krr.initKrrPort(1250000);
					Assert.Equal(Sync.TRUE, krr.ReadParameter(1250000));

					Assert.Equal(Sync.TRUE, krr.getKrcData());
					Assert.Equal(0x1005, krr.buttonAllData);
					Assert.True(krr.s4Button && krr.urButton);
					Assert.False(krr.ulButton || krr.dButton);
					Assert.Equal(new[] { 64, 1, 127, 128 }, new[] { krr.pa1Data, krr.pa2Data, krr.pa3Data, krr.pa4Data });
				}
				finally { krr.krrPort.Close(); }
			}
		}

		[Fact]
		public void ErrorsOfTheExchange()
		{
			Assert.Equal(Sync.ComPortNull, new KRRClass().getKrcData());
			Assert.Equal(Sync.ComPortNotOpen, new KRRClass(new SerialPort(Receiver.Port)).ReadParameter(115200));

			using (Receiver receiver = new Receiver("buttons=0x0001\nid=30\n"))
			{
				KRRClass krr = Open();
				try
				{
					Assert.Equal(Sync.IDFalse, krr.getKrcData());
					Assert.Equal(Sync.ReceiveFalse, krr.ReadParameter(115200));
					Assert.Equal(Sync.ReceiveFalse, krr.setParameter(1250000));
					receiver.Signal("STOP");
					// While the receiver is suspended, getKrcData gives ReceiveFalse and leaves
					// buttonAllData at 0 even though the state sets a button.
					Assert.Equal(Sync.ReceiveFalse, krr.getKrcData());
					Assert.Equal(0, krr.buttonAllData);
				}
				finally { krr.krrPort.Close(); }
			}
		}

		[Fact]
		public void CombinedButtonNeedsBothBits()
		{
			// A combined flag such as ulButton reads true only when both of its flags are set, and
			// setting it sets both, so clearing ulButton clears buttonAllData.
			KRRClass krr = new KRRClass();
			krr.uButton = true;
			Assert.False(krr.ulButton);
			krr.lButton = true;
			Assert.True(krr.ulButton);
			krr.ulButton = false;
			Assert.Equal(0, krr.buttonAllData);
			krr.bsButton = true;
			Assert.True(krr.bButton && krr.sButton);
		}

		/// <summary>Starts the reader as the form does and waits for one result; null if it stopped.</summary>
		static List<Sync> Run(KRRClass krr, int reports, out RunWorkerCompletedEventArgs completed)
		{
			List<Sync> seen = new List<Sync>();
			RunWorkerCompletedEventArgs done = null;
			// seen is locked because ProgressChanged can be raised on another thread while this
			// thread reads Count.
			ProgressChangedEventHandler progress = (s, e) => { lock (seen) seen.Add((Sync)e.UserState); };
			RunWorkerCompletedEventHandler end = (s, e) => done = e;
			krr.krrBackGraundWorker.ProgressChanged += progress;
			krr.krrBackGraundWorker.RunWorkerCompleted += end;
			krr.krrBackGraundWorker.RunWorkerAsync();
			// Waits up to 400 polls of 20 ms, about 8 s, for the report count or completion, then
			// cancels and waits as long again.
			for (int i = 0; i < 400 && done == null && seen.Count < reports; i++)
				Thread.Sleep(20);
			if (done == null)
				krr.krrBackGraundWorker.CancelAsync();
			for (int i = 0; i < 400 && done == null; i++)
				Thread.Sleep(20);
			krr.krrBackGraundWorker.ProgressChanged -= progress;
			krr.krrBackGraundWorker.RunWorkerCompleted -= end;
			completed = done;
			lock (seen) return new List<Sync>(seen);
		}

		[Fact]
		public void ReaderStartsAgainAfterItWasCancelled()
		{
			using (Receiver receiver = new Receiver("pa2=99\n"))
			{
				KRRClass krr = Open();
				try
				{
					krr.initKrrBackGraundWorker();
					RunWorkerCompletedEventArgs completed;
					Assert.NotEmpty(Run(krr, 3, out completed));
					Assert.True(completed.Cancelled);
					Assert.Equal(0, krr.pa2Data);

					// A second Run on the same worker reports only TRUE, so the worker starts
					// again after its cancellation.
					List<Sync> again = Run(krr, 3, out completed);
					Assert.True(again.Count >= 3);
					Assert.All(again, r => Assert.Equal(Sync.TRUE, r));
				}
				finally { krr.krrPort.Close(); }
			}
		}

		[Fact]
		public void ReaderEndsOnTheEleventhMissInARow()
		{
			using (Receiver receiver = new Receiver())
			{
				KRRClass krr = Open();
				try
				{
					krr.initKrrBackGraundWorker();
					receiver.Signal("STOP");
					RunWorkerCompletedEventArgs completed;
					List<Sync> seen = Run(krr, 100, out completed);
					// With the receiver suspended, ten ReceiveFalse reports arrive and the worker
					// completes on the eleventh miss, leaving sendDataInfo at ReceiveFalse.
					Assert.Equal(10, seen.Count);
					Assert.All(seen, r => Assert.Equal(Sync.ReceiveFalse, r));
					Assert.Equal(Sync.ReceiveFalse, krr.sendDataInfo);
				}
				finally { krr.krrPort.Close(); }
			}
		}
	}
}
