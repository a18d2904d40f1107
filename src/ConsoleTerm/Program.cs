/*
 * Bridges the console and a serial port. After the shared static port is opened from typed
 * settings, a background thread prints incoming text while the main thread sends each typed
 * character.
 */
using System;
using System.IO.Ports;
using System.Threading;

namespace ConsoleTerm
{
    class Program
    {
        static SerialPort sp = new SerialPort();

        static void Listen()
        {
            while (true)
            {
                string data = sp.ReadExisting();
                Console.Write(data);
            }
        }

        static void Main(string[] args)
        {
            foreach(string s in SerialPort.GetPortNames())
            {
                Console.WriteLine(s);
            }

            Console.WriteLine("Enter the device:");
            string Device = Console.ReadLine();
            Console.WriteLine("Enter the BaudRate:");
            int Rate = Convert.ToInt32(Console.ReadLine());
            sp.BaudRate = Rate;
            sp.PortName = Device;
            // The port is opened after its name and rate are set and before the reader thread
            // starts, because reading needs an open port.
            sp.Open();

            Thread listenThread = new Thread(new ThreadStart(Listen));
            listenThread.Start();

            Console.ForegroundColor = ConsoleColor.Green;
            Console.WriteLine(Device + " has been opened.");
            Console.ForegroundColor = ConsoleColor.White;
            while (true)
            {
                char cmd = (char)Console.Read();
                // Code 13 (carriage return) is dropped, and every other character is sent to the
                // port on its own.
                if(cmd!=13)
                sp.Write(cmd.ToString());
            }
        }
    }
}
