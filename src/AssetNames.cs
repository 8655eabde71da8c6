namespace Chronoblast {    
}
