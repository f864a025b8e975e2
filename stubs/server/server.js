// Stand-in for the game server: answers the client's HTTP login and Socket.IO requests from world.json.
const http = require('http');
const { Server } = require('socket.io');
const crypto = require('crypto');
const world = require('./world.json');
// Pickups handed out, by validation key.
const pickups = new Map();
// The authenticated socket of each user, by user name.
const sessions = new Map();

const server = http.createServer((req, res) => {
    if (req.method !== 'POST' || req.url !== '/api/1.0/auth/login/') {
        res.writeHead(404);
        return res.end();
    }
    let body = '';
    req.on('data', chunk => body += chunk);
    req.on('end', () => {
        const form = new URLSearchParams(body);
        const user = world.users.find(u => u.username === form.get('username') && u.password === form.get('password'));
        res.writeHead(200, { 'Content-Type': 'application/json' });
        res.end(JSON.stringify(user
            ? { success: true, message: 'Logged in', token: user.token }
            : { success: false, message: 'Wrong user name or password' }));
    });
});

new Server(server).on('connection', socket => {
    const user = world.users.find(u => u.token === socket.handshake.query.token);
    const reply = (name, data) => socket.emit(name, JSON.stringify(data));
    const owns = itemId => user.purchased.includes(itemId);
    const items = () => ({ ItemList: world.items.map(i => ({ ...i, IsPurchased: owns(i._id) })) });
    const balance = () => ({ user: { gold: user.gold, cash: user.cash } });

    socket.on('user:authenticate', () => {
        if (!user) {
            return reply('user:authenticate', { success: false, reason: 'Unknown token' });
        }
        const older = sessions.get(user.username);
        if (older && older !== socket) {
            older.emit('user:disconnect', JSON.stringify({ errorCode: 409 }));
            older.disconnect(true);
        }
        sessions.set(user.username, socket);
        reply('user:authenticate', { success: true });
    });
    if (!user) {
        return;
    }
    socket.on('game:gameWorld', () => reply('game:gameWorld', balance()));
    socket.on('game:getAllItems', () => reply('game:getAllItems', items()));
    socket.on('player:getAllLevels', () => reply('player:getAllLevels', { levelList: world.levels }));

    socket.on('player:purchaseItem', ({ itemId }) => {
        const item = world.items.find(i => i._id === itemId);
        const message = !item ? 'Unknown item' : owns(itemId) ? 'Item already purchased'
            : item.cost > user.gold ? 'Not enough gold' : null;
        if (message) {
            return reply('player:purchaseItem', { success: false, message });
        }
        user.gold -= item.cost;
        user.purchased.push(itemId);
        reply('player:purchaseItem', { success: true });
        reply('player:moneyChange', balance());
        reply('game:getAllItems', items());
    });
    socket.on('player:spendItem', ({ itemId, quantity }) => reply('player:spendItem', owns(itemId) && Number(quantity) >= 1
        ? { success: true } : { success: false, message: owns(itemId) ? 'Quantity must be at least 1' : 'Item not owned' }));

    let level;
    socket.on('player:enterLevel', ({ levelIndex }) => {
        level = world.levels.find(l => l.levelIndex === Number(levelIndex));
        reply('player:enterLevel', level && user.gold >= level.cost
            ? { allowEnter: true } : { allowEnter: false, message: level ? 'Not enough gold' : 'Unknown level' });
    });
    socket.on('LoadUserLevelPickups', () => reply('LoadUserLevelPickups', {
        userLevelPickups: world.pickups[level._id].map(p => {
            const pickup = { _id: level._id + '-' + p.index, value: p.value, type: p.type, validationKey: crypto.randomUUID(),
                used: false, levelId: level._id, index: p.index, pickupIndex: p.pickupIndex };
            pickups.set(pickup.validationKey, pickup);
            return pickup;
        })
    }));
    socket.on('collect:pickup', ({ key }) => {
        const pickup = pickups.get(key);
        if (!pickup || pickup.used) {
            return reply('game:message', { success: false, message: 'Pickup already collected or unknown' });
        }
        pickup.used = true;
        user.gold += pickup.value;
        reply('player:moneyChange', balance());
    });
});

server.listen(process.env.PORT || 3035, '127.0.0.1');
