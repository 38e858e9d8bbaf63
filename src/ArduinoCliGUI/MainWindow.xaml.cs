/*
 * Lets the user pick a serial port and launches arduino-cli in a visible console to compile and
 * upload the sketch "app" for board esp32:esp32:nodemcu-32s. The upload button is enabled only
 * while the selection starts with "COM". Each launched console is kept so its window can be asked
 * to close when this window closes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using ArduinoCliGUI.Devices;

namespace ArduinoCliGUI
{
    public partial class MainWindow
    {
        List<Process> cmdProcesses = new List<Process>();

        public MainWindow()
        {
            this.InitializeComponent();
            // This runs after InitializeComponent, which creates PortList and CompileAndUpload, so
            // the button starts disabled when nothing is selected.
            this.check_selection();
        }

        private void CompileAndUpload_Click(object sender, RoutedEventArgs e)
        {
            BtnRun_Click(sender, e);
        }

        private void BtnRun_Click(object sender, RoutedEventArgs e)
        {
            string exec = "cmd.exe";
            string port = PortList.SelectedItem as string;
            // Only "COM" followed by digits reaches the command line built below, so a name such
            // as "COMX" enables the button yet does nothing here.
            if (port == null || !Regex.IsMatch(port, @"^COM\d+$")) return;
            // /K keeps the console open after the commands end, and each && step runs only if the
            // one before it succeeded.
            string param = "/K echo Iniciando compilação... && arduino-cli.exe compile --upload --port " + port + " --fqbn esp32:esp32:nodemcu-32s app && echo Finalizado!";

            var cmdStartInfo = new ProcessStartInfo
            {
                WindowStyle = ProcessWindowStyle.Normal,
                FileName = exec,
                Arguments = param,
                WorkingDirectory = System.IO.Directory.GetCurrentDirectory(),
                UseShellExecute = true
            };

            cmdProcesses.Add(Process.Start(cmdStartInfo));
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Throws for a console that has already exited; caught for each so the rest still close.
            foreach (var cmdProcess in cmdProcesses)
            {
                try
                {
                    cmdProcess.CloseMainWindow();
                }
                catch (Exception)
                {
                    // nop
                }
            }
        }

        private void check_selection()
        {
            if (PortList.SelectedValue != null && PortList.SelectedValue.ToString().StartsWith("COM"))
            {
                CompileAndUpload.IsEnabled = true;
            }
            else
            {
                CompileAndUpload.IsEnabled = false;
            }
        }

        private void PortList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            check_selection();
        }
    }
}
