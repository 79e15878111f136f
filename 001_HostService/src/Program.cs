/*
 * Starts a DynamicDomainService built from a name and a service name, then reads console lines
 * until "exit" or end of input. A line containing "update" passes its second space-separated word
 * to Update, "restart" calls Update with no argument, and other lines are ignored.
 */
using System;
using System.Configuration.Install;
using System.Linq;
using System.ServiceProcess;
using PeldaRo.Dynamic.Components;
using PeldaRo.Dynamic.Structs;

namespace HostService
{
    class Program
    {
        static void Main(string[] args)
        {
            DynamicDomainService instance = new DynamicDomainService(new ServiceDescriptionInfo()
                                                                         {
                                                                             Name = "Host Service",
                                                                             ServiceName = "Host Service Name"
                                                                         });
            instance.Start();

            string command;
            while ((command = Console.ReadLine()) != "exit")
            {
                // ReadLine gives null at end of input, and breaking here keeps Contains from
                // running on null.
                if (command == null) break;
                if (command.Contains("update"))
                {
                    string[] datas = command.Split(' ');
                    // For "update x", datas[1] is "x"; a bare "update" splits into one element and
                    // is skipped.
                    if (datas.Length > 1) instance.Update(datas[1]);
                }
                else if (command == "restart")
                {
                    instance.Update();
                }
            }
        }
    }
}
