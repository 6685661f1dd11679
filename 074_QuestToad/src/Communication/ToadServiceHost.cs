/*
 * Hosts one WCF service type on a single endpoint whose contract, binding and address come from
 * the type parameters and constructor arguments. The constructor opens the host immediately.
 * StopAndClear aborts it, and the class offers no way to reopen it afterwards.
 */
#region Using

using System;
using System.ServiceModel;
using System.ServiceModel.Channels;

#endregion

namespace Quest.Toad.Communication
{
  public class ToadServiceHost<TService,TContract>
  {
    private ServiceHost _serviceHost;

    private string _serviceAddress;
    private string _endpointAddress; 
    
    private Binding _binding;

    public ToadServiceHost(string serviceAddress, string endpointAddress, Binding binding)
    {
      _binding = binding;
      _serviceAddress = serviceAddress;
      _endpointAddress = endpointAddress;
      CreateAndOpenServiceHost();
    }

    public void StopAndClear()
    {
      // The field is cleared before Abort, so a second call finds null and does nothing.
      ServiceHost serviceHost = _serviceHost;
      _serviceHost = null;
      if (serviceHost != null)
      {
        serviceHost.Abort();
      }
    }

    private void CreateAndOpenServiceHost()
    {
      _serviceHost = new ServiceHost(typeof(TService), new Uri[] { new Uri(_serviceAddress) });
      _serviceHost.AddServiceEndpoint(typeof(TContract), _binding, _endpointAddress);
      _serviceHost.Open();
    }
  }
}
