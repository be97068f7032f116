public class WebserviceURL {

  #region webservice mapping
  //Field explainations
  //+ @param parameter name
  public const string GET_INVENTORY = "/rest/inventory/getInventory";
  
  public const string GET_ENERGY = "/rest/energy/getEnergy"; 

  public const string SET_ENERGY = "/rest/energy/setEnergy"; //+ @param energy
  #endregion
}
